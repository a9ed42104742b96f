// Stand-in for the host application's links (Sage.PL.App.Interfaces.Links): a list opened to pick
// a row hands the picked row to the client that asked for it.
using System;

namespace Sage.PL.App.Interfaces.Links
{
    /// <summary>
    /// The list control a link client is joined to.
    /// </summary>
    public interface ILinkClientProxy
    {
    }

    public interface ILinkClient
    {
        void Client_CloseLink(bool activateFrame);

        void Client_SetLink(ILinkClientProxy control);

        void Client_SetUseAction(Action<UseLinkData> action);

        void Client_UseLink(UseLinkData data);
    }

    /// <summary>
    /// The row the user picked.
    /// </summary>
    public class UseLinkData
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// The filter the picking list opens with, under its name.
    /// </summary>
    public class LinkFilterCriteria
    {
        public string FilterName { get; set; }

        public string FilterString { get; set; }
    }
}
