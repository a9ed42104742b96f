/*
 * Gives, through a static property, the one data name this plugin reports.
 */
using System.Collections.Generic;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    /// <summary>
    /// Powiadomienia o zmianach parametrów pracy.
    /// </summary>
    public class WorkParametersNotificationServicePlugin
    {
        public static IList<string> DataNames
        {
            get
            {
                // A new array is built on each get, so no caller can change the list another
                // caller sees. Add and Remove throw because an array has a fixed size.
                return new[]
                {
                    "WorkParameters"
                };
            }
        }
    }
}
