using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using Sage.PL.FK.Api.BusinessLayer.Enums;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Views
{
    /// <summary>
    /// Drzewo kont widoku: zaznaczanie i odświeżanie jego węzłów.
    /// </summary>
    public interface ITreeListView
    {
        bool IsAnyNodeSelected { get; }

        int VisibleRowCount { get; }

        void CheckAndSelectAllVisibleNodes();

        void UncheckAndUnselectAllNodes();

        IEnumerable<TreeListNode> GetSelectedNodes();

        List<T> GetSelectedNodesData<T>();

        T GetFocusedNodeData<T>();

        /// <summary>
        /// Shows the selected nodes' rows again after their data changed.
        /// </summary>
        void RefreshSelectedNodes();

        /// <summary>
        /// Gives the rows of the accounts (by id) their new markers of the given type and shows
        /// them again; only the given nodes when there are some; as overridden KR markers when
        /// asked.
        /// </summary>
        void UpdateAndRefreshNodes((List<(int AccountId, string Account, string JpkMarkerKR1, string JpkMarkerKR2, string JpkMarkerPD)> Markers, JpkMarkersType MarkersType) updatedMarkers,
            IEnumerable<TreeListNode> nodes = null, bool isKRMarkersOverride = false);

        /// <summary>
        /// True while expansions of groups of nodes are still waiting to be done.
        /// </summary>
        bool IsPendingGroupAction();
    }
}
