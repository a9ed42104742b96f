using System.Collections.Generic;
using Sage.PL.Common.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Entities;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Kwoty limitów edytowane w oknie; okno zamknięte bez wyboru to anulowanie.
    /// </summary>
    public class EUExportLimitsViewModel
    {
        public IList<EUExportLimit> Source { get; set; }

        public MessageResult DialogResult { get; set; } = MessageResult.Cancel;
    }
}
