/*
 * Checks how selecting a file in a public folder is dispatched by its type: images go to the image
 * editor, PDFs to the viewer, APKs are ignored and any other file is handed to the default app.
 * Each test writes its files under temporary storage before launching, opens Pictures, and then
 * runs the folder's SelectFileCommand directly. Settle pumps the main looper until a condition
 * holds. Alerts and loading text are read back from the captured console output by their [alert]
 * and [loading] prefixes.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using AndroidDevice;
using FileManager.Core.Enums;
using FileManager.Core.Localization;
using FileManager.Core.Utilities;
using FileManager.Core.ViewModels;
using FileManager.UI.Views;
using Syncfusion.SfImageEditor.XForms;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace FileManager.Tests
{
    public class OpeningFilesTests
    {
        [Fact]
        public void FileTypeComesFromTheExtensionIgnoringCase()
        {
            // The mixed case ("JPEG") shows that matching ignores case, and both jpg and jpeg
            // count as images.
            foreach (var image in new[] { "a.jpg", "a.JPEG", "a.png", "a.gif", "a.bmp", "a.webp" })
            {
                Assert.Equal(FileType.Image, FileExtensionUtility.GetFileType("/x/" + image));
            }
            Assert.Equal(FileType.PDF, FileExtensionUtility.GetFileType("/x/a.Pdf"));
            Assert.Equal(FileType.APK, FileExtensionUtility.GetFileType("/x/a.APK"));
            Assert.Equal(FileType.Other, FileExtensionUtility.GetFileType("/x/a.txt"));
            // A bare name spelled like an extension but with no dot is still Other.
            Assert.Equal(FileType.Other, FileExtensionUtility.GetFileType("/x/pdf"));
        }

        [Fact]
        public void SavingAnImageAlertsItsLocationAndGoesBackToTheReloadedFolder()
        {
            using var app = new LaunchedApp();
            // The file is written before Launch so that the folder lists it, and Single() relies
            // on it being the only entry.
            var path = app.Write("Pictures/cat.jpg");
            var folder = app.Launch().OpenPublicFolder(PublicFolder.Pictures);

            folder.SelectFileCommand.Execute(folder.Files.Single());
            app.Settle(a => a.Top is ImageEditorPage && a.Find<SfImageEditor>()?.Source != null);
            var editor = app.Find<SfImageEditor>();
            Assert.Equal(path, Assert.IsType<FileImageSource>(editor.Source).File);

            editor.Save();
            // A count of 2 means the original plus a new saved copy, so saving writes a new file
            // instead of overwriting the original.
            app.Settle(a => a.Top is FolderDetailPage && folder.Files.Count == 2);

            // The saved file's name is not known in advance, so it is found as the only other file
            // in the folder.
            var saved = Directory.GetFiles(Path.GetDirectoryName(path)).Single(file => file != path);
            Assert.Contains(string.Format(AppResources.StringImageSaved, Environment.NewLine + saved), app.Output);
            Assert.Contains(folder.Files, file => file.Path == saved);
        }

        [Fact]
        public void APdfOpensInTheViewerAfterTheLoadingTextAndLeavingDisposesTheStream()
        {
            using var app = new LaunchedApp();
            app.Write("Pictures/doc.pdf", "%PDF-1.4 body");
            var folder = app.Launch().OpenPublicFolder(PublicFolder.Pictures);

            folder.SelectFileCommand.Execute(folder.Files.Single());
            // This is checked without settling, so the loading text must already be written by the
            // time Execute returns.
            Assert.Contains("[loading] " + AppResources.StringOpeningFile, app.Output);
            app.Settle(a => a.Find<SfPdfViewer>()?.InputFileStream != null);

            var stream = Assert.IsType<MemoryStream>(app.Find<SfPdfViewer>().InputFileStream);
            Assert.Equal("%PDF-1.4 body", System.Text.Encoding.UTF8.GetString(stream.ToArray()));
            Assert.Equal("doc.pdf", app.Top.Title);

            app.Device.SendKeyDownUpSync(Keycode.Back);
            app.Settle(a => a.Top is FolderDetailPage);
            // CanRead is false on a MemoryStream once it has been disposed, so leaving with Back
            // released the viewer's stream.
            Assert.False(stream.CanRead);
        }

        [Fact]
        public void AnUnreadablePdfAlertsAndGoesBack()
        {
            using var app = new LaunchedApp();
            var path = app.Write("Pictures/gone.pdf");
            var folder = app.Launch().OpenPublicFolder(PublicFolder.Pictures);
            // The file is deleted after the folder has listed it, which leaves an entry whose file
            // cannot be read.
            File.Delete(path);

            folder.SelectFileCommand.Execute(folder.Files.Single());
            app.Settle(a => a.Output.Contains("[alert] " + AppResources.StringCantSelectFile));
            // The alert comes first and the return to the folder second, so each gets its own
            // wait.
            app.Settle(a => a.Top is FolderDetailPage);
            Assert.Null(app.Find<SfPdfViewer>());
        }

        [Fact]
        public void AnApkIsIgnored()
        {
            using var app = new LaunchedApp();
            app.Write("Pictures/app.apk");
            var folder = app.Launch().OpenPublicFolder(PublicFolder.Pictures);
            var page = app.Top;

            folder.SelectFileCommand.Execute(folder.Files.Single());
            // A condition that never holds just pumps the looper for 300 ms, giving any navigation
            // time to happen.
            Phone.RunUntil(() => false, TimeSpan.FromMilliseconds(300));
            Assert.Same(page, app.Top);
        }

        [Fact]
        public void AnotherFileIsHandedToTheDefaultApp()
        {
            using var app = new LaunchedApp();
            app.Write("Pictures/notes.txt");
            var folder = app.Launch().OpenPublicFolder(PublicFolder.Pictures);
            var page = app.Top;

            folder.SelectFileCommand.Execute(folder.Files.Single());
            // The netstandard Xamarin.Essentials has no launcher, so the hand-over ends there.
            var error = Assert.Throws<NotImplementedInReferenceAssemblyException>(() => app.Settle(_ => false));
            // The stack trace naming Launcher.OpenAsync shows that the text file reached the
            // launcher call.
            Assert.Contains("Launcher.OpenAsync", error.StackTrace);
            Assert.Same(page, app.Top);
        }
    }
}
