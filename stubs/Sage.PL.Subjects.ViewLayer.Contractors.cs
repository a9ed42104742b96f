// Stand-in for the host's contractor views (Sage.PL.Subjects.ViewLayer.Contractors): the archive of
// contractor checks and the agreements of a contractor.
using System;
using System.Windows.Controls;

namespace Sage.PL.Subjects.ViewLayer.Contractors
{
    public class ChecksArchiveMainView : UserControl
    {
    }

    public class ContractorAgreementsView : UserControl
    {
        public ContractorAgreementsView(Guid contractorGuid)
        {
            ContractorGuid = contractorGuid;
        }

        public Guid ContractorGuid { get; }
    }
}
