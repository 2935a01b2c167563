/*
 * Reads the visit history CSV from the program folder and shows it in a list window with plate,
 * time and camera columns. Open calls ReadVisits each time, so the window always reflects the file
 * as it is at that moment.
 */
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Forms;
using ObdeNix.Common.Internationalization;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObdeNix.ALPR.UserControls.ViewModels.VisitCustomer
{
    /// <summary>
    /// The visits kept in VisitCustomers.csv beside the client, one "plate,time,camera" a line.
    /// </summary>
    public class VisitCustomerViewModel
    {
        public const string FileName = "VisitCustomers.csv";
        public static VisitCustomerViewModel Instance { get; } = new VisitCustomerViewModel();

        public List<string[]> ReadVisits()
        {
            string path = Path.Combine(Global.AppPath, FileName);
            if (!File.Exists(path))
            {
                return new List<string[]>();
            }
            // Blank lines are dropped and each field is trimmed, so " AB12 , 10:00,Gate" gives
            // ["AB12", "10:00", "Gate"]. Rows keep however many fields the line has.
            return File.ReadAllLines(path)
                .Where(line => line.Trim().Length > 0)
                .Select(line => line.Split(',').Select(field => field.Trim()).ToArray())
                .ToList();
        }

        public void Open()
        {
            new ListForm(StringResources.Find("HISTORY"),
                new[] { StringResources.Find("PLATE"), StringResources.Find("TIME"), StringResources.Find("CAMERA") },
                ReadVisits()).Show(Global.mainForm?.FormControl);
        }
    }
}
