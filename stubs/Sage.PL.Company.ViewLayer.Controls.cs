// Stand-in for the host's company views (Sage.PL.Company.ViewLayer.Controls): the cloud
// configuration of the company and a view showing a web page.
using System;
using System.Windows.Controls;

namespace Sage.PL.Company.ViewLayer.Controls
{
    public class CompanyConfigurationsControl : UserControl
    {
    }

    public class ShowWebContent : UserControl
    {
        private readonly WebBrowser _browser = new WebBrowser();

        public ShowWebContent()
        {
            Content = _browser;
        }

        public void SetUrl(string url)
        {
            _browser.Navigate(new Uri(url));
        }
    }
}
