using System;

namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Parameters of the accounts correspondence list.
    /// </summary>
    public class AccountsCorrespondenceParameters
    {
        public string Account { get; set; }

        public DateTime PeriodFrom { get; set; }

        public DateTime PeriodTo { get; set; }

        public bool WithBuffer { get; set; }
    }
}
