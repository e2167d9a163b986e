/*
 * Contact row with separate call and text-message commands, each with its own icon loaded by file
 * name. Whoever creates the row assigns the commands.
 */
using System.Windows.Input;
using Common.Infrastructure;
using Xamarin.Forms;

namespace NordaTia.ViewModels.EmployeeDetails
{
    public class PhoneContactViewModel : BasesContactInfoViewModel
    {
        public ICommand PhoneCommand { get; set; }

        public ICommand SmsCommand { get; set; }

        public ImageSource PhoneImageSource { get; set; } = ImageSource.FromFile("employee_phone");

        public ImageSource SmsImageSource { get; set; } = ImageSource.FromFile("employee_sms");
    }
}
