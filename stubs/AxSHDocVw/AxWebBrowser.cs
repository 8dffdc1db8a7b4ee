// Stand-in for AxSHDocVw (the COM web browser control's wrapper, which Mono lacks): the WinForms
// WebBrowser that Mono has, showing the page it is given, raising NavigateError when a page can't be
// shown and NewWindow3 when a page asks for a new window. OcxState is kept and unused.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace AxSHDocVw
{
    public class DWebBrowserEvents2_NavigateErrorEvent
    {
        public DWebBrowserEvents2_NavigateErrorEvent(object pDisp, object uRL, object frame, object statusCode, bool cancel)
        {
            this.pDisp = pDisp;
            this.uRL = uRL;
            this.frame = frame;
            this.statusCode = statusCode;
            this.cancel = cancel;
        }

        public object pDisp;
        public object uRL;
        public object frame;
        public object statusCode;
        public bool cancel;
    }

    public class DWebBrowserEvents2_NewWindow3Event
    {
        public DWebBrowserEvents2_NewWindow3Event(object ppDisp, bool cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
        {
            this.ppDisp = ppDisp;
            this.cancel = cancel;
            this.dwFlags = dwFlags;
            this.bstrUrlContext = bstrUrlContext;
            this.bstrUrl = bstrUrl;
        }

        public object ppDisp;
        public bool cancel;
        public uint dwFlags;
        public string bstrUrlContext;
        public string bstrUrl;
    }

    public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object sender, DWebBrowserEvents2_NavigateErrorEvent e);
    public delegate void DWebBrowserEvents2_NewWindow3EventHandler(object sender, DWebBrowserEvents2_NewWindow3Event e);

    public class AxWebBrowser : Panel, ISupportInitialize
    {
        private WebBrowser m_browser;
        private readonly Label m_text = new Label { Dock = DockStyle.Fill };

        public AxWebBrowser()
        {
            try
            {
                m_browser = new WebBrowser { Dock = DockStyle.Fill };
                m_browser.NewWindow += Browser_NewWindow;
                Controls.Add(m_browser);
            }
            catch (Exception)
            {
                // No browser engine on this machine: the page's address and text are shown as plain text.
                m_browser = null;
                Controls.Add(m_text);
            }
        }

        public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;
        public event DWebBrowserEvents2_NewWindow3EventHandler NewWindow3;

        public AxHost.State OcxState { get; set; }

        /// <summary>No dialogs of the browser's own.</summary>
        public bool Silent { get; set; }

        /// <summary>The address last navigated to.</summary>
        public string LocationURL { get; private set; }

        /// <summary>Shows the page at the address; a local file that isn't there, or an address the
        /// browser can't take, raises NavigateError.</summary>
        public void Navigate(string url)
        {
            LocationURL = url;
            Uri uri;
            bool ok = Uri.TryCreate(url, UriKind.Absolute, out uri) && (!uri.IsFile || File.Exists(uri.LocalPath));
            if (ok)
            {
                try
                {
                    if (m_browser != null)
                    {
                        m_browser.Navigate(uri);
                    }
                    else
                    {
                        m_text.Text = url + Environment.NewLine + (uri.IsFile ? File.ReadAllText(uri.LocalPath) : string.Empty);
                    }
                }
                catch (Exception)
                {
                    ok = false;
                }
            }
            if (!ok && NavigateError != null)
            {
                NavigateError(this, new DWebBrowserEvents2_NavigateErrorEvent(null, url, null, 404, false));
            }
        }

        private void Browser_NewWindow(object sender, CancelEventArgs e)
        {
            if (NewWindow3 != null)
            {
                string url = m_browser.StatusText;
                var args = new DWebBrowserEvents2_NewWindow3Event(null, false, 0, LocationURL, url);
                NewWindow3(this, args);
                e.Cancel = args.cancel;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
