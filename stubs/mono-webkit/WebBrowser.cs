// Stand-in renderer, not a browser engine. Mono's WebBrowser has no engine on this machine, so
// wb.Document stays null and the program's map calls throw. With MONO_BROWSER_ENGINE=webkit, Mono
// loads the assembly mono-webkit and creates Mono.WebKit.WebBrowser as its engine: this class.
// It draws nothing. It keeps the page that WinForms sets through DocumentText, raises
// LoadFinished so that WinForms treats the document as ready, receives every script call, and
// prints one line on standard output for each page and each call, so a run shows what the map
// would draw. The DOM interfaces are answered by a RealProxy: only the members WinForms uses for
// DocumentText, InvokeScript and Refresh do anything, the rest return empty values.
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text.RegularExpressions;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser
    {
        private readonly IDocument document;
        private readonly INavigation navigation;
        private string page = "";

        public WebBrowser()
        {
            document = (IDocument)new Dom(this, typeof(IDocument)).GetTransparentProxy();
            navigation = (INavigation)new Dom(this, typeof(INavigation)).GetTransparentProxy();
        }

        public bool Load(IntPtr handle, int width, int height) { return true; }
        public void Shutdown() { }
        public void Activate() { }
        public void Deactivate() { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Resize(int width, int height) { }
        public void ExecuteScript(string script) { RunScript(script); }
        public void Render(byte[] data) { SetPage(System.Text.Encoding.UTF8.GetString(data)); }
        public void Render(string html) { SetPage(html); }
        public void Render(string html, string uri, string contentType) { SetPage(html); }

        public IDocument Document { get { return document; } }
        public bool Initialized { get { return true; } }
        public INavigation Navigation { get { return navigation; } }
        public bool Offline { get; set; }
        public IWindow Window { get { return null; } }

        public event AlertEventHandler Alert;
        public event ContextMenuEventHandler ContextMenuShown;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event EventHandler Focus;
        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event LoadCommitedEventHandler LoadCommited;
        public event LoadFinishedEventHandler LoadFinished;
        public event LoadStartedEventHandler LoadStarted;
        public event NodeEventHandler MouseClick;
        public event NodeEventHandler MouseDoubleClick;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseUp;
        public event NavigationRequestedEventHandler NavigationRequested;
        public event ProgressChangedEventHandler ProgressChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event StatusChangedEventHandler StatusChanged;

        private void SetPage(string html)
        {
            page = html;
            Match script = Regex.Match(html, "<script[^>]*src=\"([^\"]*)\"");
            Console.WriteLine("[mono-webkit] page: " + html.Length + " characters, script " + (script.Success ? script.Groups[1].Value : "(none)"));
            Loaded();
        }

        // WinForms drops its document on every Refresh (Mono's WinForms refreshes the browser
        // whenever its form is disabled, as behind a modal dialog) and takes it again on
        // LoadFinished; the kept page stays as it is.
        private void Loaded()
        {
            LoadFinishedEventHandler handler = LoadFinished;
            if (handler != null)
                handler(this, new LoadFinishedEventArgs("about:blank"));
        }

        private void RunScript(string script)
        {
            // WinForms hands a call over as eval ('name("a","b")'); only the call is printed.
            Match call = Regex.Match(script, @"^eval \('(.*)'\);$", RegexOptions.Singleline);
            Console.WriteLine("[mono-webkit] " + (call.Success ? call.Groups[1].Value : script));
        }

        private class Dom : RealProxy
        {
            private readonly WebBrowser browser;

            public Dom(WebBrowser argbrowser, Type type) : base(type)
            {
                browser = argbrowser;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                object ret = null;
                switch (call.MethodName)
                {
                    case "get_DocumentElement":
                        ret = new Dom(browser, typeof(IElement)).GetTransparentProxy();
                        break;
                    case "get_OuterHTML":
                        ret = browser.page;
                        break;
                    case "set_OuterHTML":
                        browser.SetPage((string)call.Args[0]);
                        break;
                    case "InvokeScript":
                        browser.RunScript((string)call.Args[0]);
                        break;
                    case "Reload":
                        browser.Loaded();
                        break;
                    case "get_Url":
                        ret = "about:blank";
                        break;
                    default:
                        Type type = ((MethodInfo)call.MethodBase).ReturnType;
                        if (type.IsValueType && type != typeof(void))
                            ret = Activator.CreateInstance(type);
                        break;
                }
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
