/*
 * Hosts a chart page in a web view by raising load, script-call, print and cleanup events for a
 * platform renderer to act on, and relays page-to-native calls back to registered listeners.
 * InitGraph records the page name, source and source type, then picks the file, URL or content
 * loader, each of which raises its event on the main thread. Calls coming back from the page
 * (InvokeAction, OnWebViewLoad, OnLoadRequestFailed) fan out to both listener fields in the same
 * order. PageName is shared state that is stamped onto every load and script-call event.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public class CustomWebView : ContentView
    {
        /// <summary>
        /// Cleared by Cleanup; nothing else in this class reads or sets it.
        /// </summary>
        Action<string> action;
        Dictionary<string, object> dataDict;
        public string PageName = "Index";

        public CustomWebView()
        {
        }

        /**
         * Common properties
         */
        public static readonly BindableProperty UriProperty = BindableProperty.Create("Uri", typeof(string), typeof(WebView), default(string), BindingMode.OneWay);

        public static readonly BindableProperty TypeProperty = BindableProperty.Create("Type", typeof(string), typeof(WebView), default(string), BindingMode.OneWay);

        public JObject Options;
        public CustomWebViewInterface listner;
        public EventHandler<CallJSEventArgs> CallJSEventRequested;
        public EventHandler<PrintEventArgs> PrintEventRequested;
        public EventHandler<PrintEventArgs> CleanUpRequested;
        public EventHandler<LoadEventArgs> LoadReqeustEvent;
        public EventHandler<LoadEventArgs> LoadFileEvent;
        public EventHandler<LoadEventArgs> LoadContentEvent;

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public string Type
        {
            get { return (string)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// Stores the caller's dictionary by reference, so getDict returns that same instance.
        /// </summary>
        public void setData(Dictionary<string, object> dDict)
        {
            dataDict = dDict;
        }

        public Dictionary<string, object> getDict()
        {
            return dataDict;
        }

        /// <summary>
        /// Works in two calls: the first only sets ShouldClean, and the second drops both listeners
        /// and resets the flag, so listeners keep receiving callbacks until Cleanup has run twice.
        /// CleanUpRequested is raised on every call either way.
        /// </summary>
        public void Cleanup()
        {
            if (ShouldClean)
            {
                action = null;
                listner = null;
                exListner = null;
                ShouldClean = false;

            }
            else
            {
                ShouldClean = true;
            }
            CleanUpRequested?.Invoke(this, new PrintEventArgs());
        }

        public ExCustomWebViewInterface exListner;
        public bool ShouldClean = false;

        /// <summary>
        /// Forwards the page's payload unchanged to listner and then to exListner, skipping
        /// whichever is null.
        /// </summary>
        public void InvokeAction(string data)
        {
            Log.Println("Call native from javascript " + data);
            if (listner != null)
            {
                listner.InvokeAction(data);
            }
            if (exListner != null)
            {
                exListner.InvokeAction(data);
            }

        }

        /// <summary>
        /// exListner gets the page-name overload before the parameterless one, so an extended
        /// listener can tell which page finished.
        /// </summary>
        public void OnWebViewLoad()
        {
            Log.Println("OnWebViewLoad is called");

            if (listner != null) { listner.OnWebViewLoad(); }
            if (exListner != null) { exListner.OnWebViewLoad(PageName); exListner.OnWebViewLoad(); }
        }

        public void OnLoadRequestFailed()
        {
            Log.Println("OnLoadURLFailed is called");
            if (listner != null) { listner.OnLoadRequestFailed(); }
            if (exListner != null) { exListner.OnLoadRequestFailed(); }
        }

        /// <summary>
        /// Type must match "File", "URL" or "Content" exactly, including case; any other value
        /// stores Uri and Type but loads nothing, and a null type throws. For example, ("Index",
        /// "chart.html", "File") sets PageName to "Index" and goes to LoadFile("chart.html").
        /// </summary>
        public void InitGraph(string pageName,string data, string type)
        {
            this.PageName = pageName;
            Uri = data;
            Type = type;
            this.PageName = pageName;
            if (type.Equals("File"))
            {
                LoadFile(data);
            }
            else if (type.Equals("URL"))
            {
                LoadRequest(data);
            }
            else if (type.Equals("Content"))
            {
                LoadContent(data);
            }
        }

        /// <summary>
        /// Same dispatch as the overload above, but it also keeps options in Options before
        /// loading.
        /// </summary>
        public void InitGraph(string pageName,string data, string type, JObject options)
        {
            this.PageName = pageName;
            Options = options;
            Uri = data;
            Type = type;
            this.PageName = pageName;
            if (type.Equals("File"))
            {
                LoadFile(data);
            }
            else if (type.Equals("URL"))
            {
                LoadRequest(data);
            }
            else if (type.Equals("Content"))
            {
                LoadContent(data);
            }
        }

        /// <summary>
        /// Runs synchronously on the caller's thread and stamps the current PageName on the event
        /// args.
        /// </summary>
        public void CallJS(string method, object data)
        {
            CallJSEventRequested?.Invoke(this, new CallJSEventArgs(method, data,PageName));
        }

        public void Print()
        {
            PrintEventRequested?.Invoke(this, new PrintEventArgs());
        }

        /// <summary>
        /// Returns before the load starts. LoadEventArgs is built inside the queued lambda, so it
        /// carries PageName as it stands when the main thread runs it, not as it stood at the call.
        /// Exceptions thrown by the handler are logged and swallowed.
        /// </summary>
        public void LoadContent(object data)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                     LoadContentEvent?.Invoke(this, new LoadEventArgs(data,PageName));
                }
                catch(Exception e)
                {
                    Log.Println("Message: "+ e.Message);
                }
            });
        }

        /// <summary>
        /// Queued on the main thread like LoadContent; a handler exception is only logged, so the
        /// caller never sees it.
        /// </summary>
        public void LoadRequest(string url)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    LoadReqeustEvent?.Invoke(this, new LoadEventArgs(url,PageName));
                }
                catch(Exception e)
                {
                    Log.Println("Message: " + e.Message);
                }
            });
        }

        public void LoadFile(string file)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    LoadFileEvent?.Invoke(this, new LoadEventArgs(file,PageName));
                }
                catch(Exception e)
                {
                    Log.Println("Message: " + e.Message);

                }
            });
        }

        #region Events Args

        /// <summary>
        /// Immutable after construction: the setters are private and only the constructor assigns
        /// them.
        /// </summary>
        public class CallJSEventArgs : EventArgs
        {
            public CallJSEventArgs(string method, object data,string pageName)
            {
                this.method = method;
                this.data = data;
                this.pageName = pageName;
            }

            public string method { get; private set; }
            public object data { get; private set; }
            public string pageName { get; private set; }
        }

        public class LoadEventArgs : EventArgs
        {
            public LoadEventArgs(object obj,string pageName)
            {
                this.obj = obj;
                this.pageName = pageName;
            }

            public object obj { get; private set; }
            public string pageName { get; private set; }
        }

        /// <summary>
        /// Carries no data; the sender identifies which view requested printing or cleanup.
        /// </summary>
        public class PrintEventArgs : EventArgs
        {
            public PrintEventArgs()
            {
            }
        }
            #endregion
        }
}
