// Stand-in for the phone itself: it starts the app as the phone does (the start page named by
// Properties/WMAppManifest.xml, App created, Launching raised, the root frame navigated), then
// reads commands, one a line, from standard input and prints what the app shows. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Devices;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneHost
{
    public class Phone
    {
        private PhoneApplicationFrame frame;

        public static void Main()
        {
            var phone = new Phone();
            phone.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!phone.Execute(line)) break;
            }
        }

        public void Start()
        {
            lock (Dispatcher.UiLock)
            {
                Assembly app = Assembly.Load("ExpressAssistant");
                string manifest = Path.Combine(Path.GetDirectoryName(app.Location), "Properties", "WMAppManifest.xml");
                string startPage = (string)XDocument.Load(manifest).Descendants("DefaultTask").First().Attribute("NavigationPage");
                Activator.CreateInstance(app.GetTypes().First(t => t.IsSubclassOf(typeof(Application))));
                frame = PhoneApplicationFrame.Root;
                PhoneApplicationService.Current.Launch();
                frame.Navigate(new Uri("/" + startPage, UriKind.Relative));
            }
        }

        /// <summary>Handles one command; false when the app has ended.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            if (words[0] == "quit") return false;
            if (words[0] == "wait")
            {
                Wait();
                return true;
            }
            lock (Dispatcher.UiLock)
            {
                try
                {
                    return Handle(words);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                    return true;
                }
            }
        }

        private bool Handle(string[] words)
        {
            var page = (PhoneApplicationPage)frame.Content;
            switch (words[0])
            {
                case "show":
                    Show(page);
                    break;
                case "tap":
                    FrameworkElement element = Find(words[1], words.Length > 2 ? int.Parse(words[2]) : 0);
                    element.RaiseTap();
                    if (element is Button) ((Button)element).RaiseClick();
                    break;
                case "type":
                    ((TextBox)Find(words[1], 0)).Text = words.Length > 2 ? words[2] : "";
                    break;
                case "key":
                    Find(words[1], 0).RaiseKeyDown((Key)Enum.Parse(typeof(Key), words[2]));
                    break;
                case "select":
                    ((Selector)Find(words[1], 0)).SelectedIndex = int.Parse(words[2]);
                    break;
                case "icon":
                    ((PhoneTextBox)Find(words[1], 0)).RaiseActionIconTapped();
                    break;
                case "back":
                    if (!frame.BackKey()) break;
                    PhoneApplicationService.Current.Close();
                    Console.WriteLine("[app closed]");
                    return false;
                case "deactivate":
                    page.NavigatedFrom(new System.Windows.Navigation.NavigationEventArgs(null));
                    PhoneApplicationService.Current.Deactivate();
                    break;
                case "activate":
                    PhoneApplicationService.Current.Activate();
                    frame.Show(page);
                    break;
                case "camera":
                    PhotoCamera.PreviewFile = words[1];
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
            return true;
        }

        /// <summary>The Nth element of that name on the page or in an open popup, templated items included.</summary>
        private FrameworkElement Find(string name, int index)
        {
            return frame.Descendants().Concat(Popup.Open.SelectMany(p => p.Descendants()))
                .Where(e => e.Name == name).ElementAt(index);
        }

        /// <summary>Waits until no request is in flight and every running timer has ticked once more.</summary>
        private void Wait()
        {
            int ticks;
            lock (Dispatcher.UiLock) ticks = DispatcherTimer.Ticks;
            for (int i = 0; i < 400; i++)
            {
                Thread.Sleep(50);
                lock (Dispatcher.UiLock)
                {
                    if (!InProgress() && Dispatcher.Pending == 0 && (DispatcherTimer.Running == 0 || DispatcherTimer.Ticks != ticks)) return;
                }
            }
            Console.WriteLine("still waiting after 20 s");
        }

        private bool InProgress()
        {
            ProgressIndicator progress = SystemTray.GetProgressIndicator((DependencyObject)frame.Content);
            return progress != null && progress.IsVisible;
        }

        private void Show(PhoneApplicationPage page)
        {
            Console.WriteLine("[" + page.GetType().Name + "] progress " + (InProgress() ? "on" : "off"));
            Print(page, 1);
            foreach (Popup popup in Popup.Open)
            {
                Console.WriteLine("[popup]");
                Print(popup, 1);
            }
        }

        /// <summary>Prints the named elements, items and panes; a collapsed one is printed without its children.</summary>
        private void Print(FrameworkElement parent, int depth)
        {
            foreach (FrameworkElement element in parent.Kids.Where(k => !(k is ContextMenu)))
            {
                string line = Describe(element);
                if (line != null) Console.WriteLine(new string(' ', depth * 2) + line);
                if (element.Visibility != Visibility.Collapsed) Print(element, line == null ? depth : depth + 1);
            }
        }

        private static string Describe(FrameworkElement element)
        {
            var list = element.Parent as LongListSelector;
            var content = element as ContentControl;
            string line;
            if (element is PanoramaItem) line = "PanoramaItem \"" + ((PanoramaItem)element).Header + "\"";
            else if (list != null && element == list.GroupView) line = "group view";
            else if (!string.IsNullOrEmpty(element.Name)) line = element.GetType().Name + " " + element.Name;
            else if (content != null && content.Content is string) line = element.GetType().Name;
            else return null;

            if (content != null && content.Content is string) line += " \"" + content.Content + "\"";
            if (element is TextBlock) line += " \"" + ((TextBlock)element).Text + "\"" + Brush("foreground", ((TextBlock)element).Foreground);
            if (element is TextBox) line += " \"" + ((TextBox)element).Text + "\"";
            if (element is Image) line += " source=" + ((Image)element).Source;
            if (element is Border) line += Brush("background", ((Border)element).Background);
            if (element is Selector) line += " selected=" + ((Selector)element).SelectedIndex;
            if (element is Panorama)
            {
                var panorama = (Panorama)element;
                line += " default=\"" + ((PanoramaItem)(panorama.DefaultItem ?? panorama.Items[0])).Header + "\"";
            }
            if (element is LongListSelector && ((LongListSelector)element).FirstGroup != null)
            {
                object group = ((LongListSelector)element).FirstGroup;
                line += " first=" + group.GetType().GetProperty("Key").GetValue(group);
            }
            if (!double.IsNaN(element.Height)) line += " height=" + element.Height;
            if (element.Visibility == Visibility.Collapsed) line += " (collapsed)";
            return line;
        }

        private static string Brush(string name, object brush)
        {
            return brush == null ? "" : " " + name + "=" + brush;
        }
    }
}
