// Stand-in for the host shell's help (Sage.PL.Common.Styles.Generic.Behaviors): it opens the
// online help at a topic; here it keeps the topics opened.
using System.Collections.Generic;

namespace Sage.PL.Common.Styles.Generic.Behaviors
{
    public static class HelpProvider
    {
        public static List<string> ShownTopics { get; } = new List<string>();

        public static void ShowHelpTopic(string helpTopic)
        {
            ShownTopics.Add(helpTopic);
        }
    }
}
