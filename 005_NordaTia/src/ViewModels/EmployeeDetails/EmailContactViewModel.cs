/*
 * Contact row that adds an email command and an icon loaded from the employee_mail image file.
 */
using System.Windows.Input;
using Common.Infrastructure;
using Xamarin.Forms;

namespace NordaTia.ViewModels.EmployeeDetails
{
    public class EmailContactViewModel : BasesContactInfoViewModel
    {
        public ICommand SentEmailCommand { get; set; }

        public ImageSource EmailImageSource { get; set; } = ImageSource.FromFile("employee_mail");
    }
}
