/*
 * Maps each availability type to the calendar colour, separator colour and localized label the UI
 * shows for it, as extension methods. Confirmed and pending variants of a type get a strong and a
 * light shade of the same colour but share one label, so only the colour tells them apart.
 * GetSeparatorColor builds on GetColor and changes only the white of Available to gray.
 */
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using ModelsEnums = NordaTia.Models.Enums;
using Xamarin.Forms;

namespace NordaTia.Infrastructure.Extensions
{
    public static class AvailabilityTypeExtensions
    {
        /// <summary>
        /// Values with no case of their own, AvailablePending included, fall through to the default
        /// and come back gray.
        /// </summary>
        public static Color GetColor(this ModelsEnums.AvailabilityType availabilityType)
        {
            switch (availabilityType)
            {
                case ModelsEnums.AvailabilityType.NotAvailable:
                    {
                        return Colors.Calendar.Red;
                    }

                case ModelsEnums.AvailabilityType.NotAvailablePending:
                    {
                        return Colors.Calendar.LightRed;
                    }

                case ModelsEnums.AvailabilityType.Preferred:
                    {
                        return Colors.Calendar.Blue;
                    }

                case ModelsEnums.AvailabilityType.PreferredPending:
                    {
                        return Colors.Calendar.LightBlue;
                    }

                case ModelsEnums.AvailabilityType.Shift:
                    {
                        return Colors.Calendar.Green;
                    }

                case ModelsEnums.AvailabilityType.Available:
                {
                    // Available is the one case drawn in plain white rather than a colour from the
                    // calendar palette.
                    return Color.White;
                }
                    
                case ModelsEnums.AvailabilityType.AvailablePending:
                default:
                    {
                        return Colors.Calendar.Gray;
                    }
            }
        }

        public static Color GetSeparatorColor(this ModelsEnums.AvailabilityType availabilityType)
        {
            // Available cells are white, so a white separator would not show and gray is used
            // instead. Every other type reuses its fill colour, e.g. Shift gives green for both.
            return availabilityType == ModelsEnums.AvailabilityType.Available ? Colors.Calendar.Gray : availabilityType.GetColor();
        }

        public static string ToUIString(this ModelsEnums.AvailabilityType availabilityType)
        {
            switch (availabilityType)
            {
                case ModelsEnums.AvailabilityType.Available:
                case ModelsEnums.AvailabilityType.AvailablePending:
                {
                    return Labels.Available;
                }

                case ModelsEnums.AvailabilityType.NotAvailable:
                case ModelsEnums.AvailabilityType.NotAvailablePending:
                {
                    return Labels.NotAvailable;
                }

                case ModelsEnums.AvailabilityType.Preferred:
                case ModelsEnums.AvailabilityType.PreferredPending:
                {
                    return Labels.Preferred;
                }

                // Shift and any other value without a label end up here and show the enum member's
                // name, e.g. Shift yields "Shift".
                default:
                {
                    return availabilityType.ToString();
                }
            }
        }
    }
}
