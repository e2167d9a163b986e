/*
 * State that holds one MenuActionSource value from NordaTia.Enums.
 */
using NordaTia.Enums;

namespace NordaTia.Models
{
    public class BaseActionCallerState
    {
        public MenuActionSource ActionSource { get; set; }
    }
}
