using System;
using System.IO;
using System.Linq;
using AndroidDevice;
using Android.App;
using FileManager.Core.Enums;
using FileManager.Core.ViewModels;
using FileManager.UI.Views;
using Xamarin.Forms;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FileManager.Tests
{
    /// <summary>
    /// The app launched through SplashActivity on the device stand-in, with its primary volume and
    /// home folder in a new temporary folder, and the console captured.
    /// </summary>
    public sealed class LaunchedApp : IDisposable
    {
        private readonly TextWriter _out = Console.Out;
        private readonly TextWriter _error = Console.Error;
        private readonly StringWriter _output = new StringWriter();
        private readonly StringWriter _errors = new StringWriter();

        public LaunchedApp(string root = null, string permissionAnswer = "grant", string hiddenApiPolicy = null, string secondary = null)
        {
            Root = root ?? Directory.CreateTempSubdirectory("fileer").FullName;
            Storage = Path.Combine(Root, "storage");
            Directory.CreateDirectory(Storage);
            Directory.CreateDirectory(Path.Combine(Root, "home"));
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", Storage);
            Environment.SetEnvironmentVariable("SECONDARY_STORAGE", secondary);
            Environment.SetEnvironmentVariable("HOME", Path.Combine(Root, "home"));
            Environment.SetEnvironmentVariable("PERMISSION_ANSWER", permissionAnswer);
            Environment.SetEnvironmentVariable("HIDDEN_API_POLICY", hiddenApiPolicy);
            Console.SetOut(_output);
            Console.SetError(_errors);
        }

        public string Root { get; }

        public string Storage { get; }

        public Instrumentation Device { get; private set; }

        public string Output => _output.ToString();

        public string Errors => _errors.ToString();

        public Page Top => Phone.TopPage();

        public object ViewModel => Top.BindingContext;

        public MainPageViewModel Home => (MainPageViewModel)ViewModel;

        /// <summary>Taps an item of one of Home's lists: its CollectionView's selection runs the bound command.</summary>
        public void Select(object items, object item)
        {
            Find<CollectionView>(list => list.ItemsSource == items).SelectedItem = item;
        }

        /// <summary>Taps a public folder on Home.</summary>
        public FolderDetailPageViewModel OpenPublicFolder(PublicFolder folder)
        {
            var home = Home;
            Select(home.PublicFolders, folder);
            Settle(app => app.Top is FolderDetailPage);
            Assert.Null(home.SelectedPublicFolder);
            return (FolderDetailPageViewModel)ViewModel;
        }

        public LaunchedApp Launch(Func<LaunchedApp, bool> until = null)
        {
            Device = Phone.Launch();
            Settle(until ?? (app => app.ViewModel is MainPageViewModel home && home.PublicFolders != null));
            return this;
        }

        /// <summary>Runs the main looper until the condition holds, failing after five seconds.</summary>
        public void Settle(Func<LaunchedApp, bool> condition)
        {
            if (!Phone.RunUntil(() => condition(this), TimeSpan.FromSeconds(5)))
            {
                throw new TimeoutException($"The app did not settle. Output:\n{Output}\nErrors:\n{Errors}");
            }
        }

        /// <summary>The first descendant of the top page of type T that matches.</summary>
        public T Find<T>(Func<T, bool> match = null) where T : Element
        {
            return Top.Descendants().OfType<T>().FirstOrDefault(match ?? (_ => true));
        }

        /// <summary>Draws each row of the list as the renderer does: the template's content first, then its item.</summary>
        public static View[] DrawRows(CollectionView list)
        {
            return list.ItemsSource.Cast<object>().Select(item =>
            {
                var row = (View)list.ItemTemplate.CreateContent();
                row.BindingContext = item;
                return row;
            }).ToArray();
        }

        public string Write(string relativePath, string text = "data")
        {
            var path = Path.Combine(Storage, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public void Dispose()
        {
            Console.SetOut(_out);
            Console.SetError(_error);
        }
    }
}
