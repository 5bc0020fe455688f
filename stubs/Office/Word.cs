// Stand-in for Microsoft.Office.Interop.Word (not served here): only the types and members that
// 005 AuthenticInstaller uses. Under Mono, Interaction.CreateObject("Word.Application") creates the
// class marked [ProgId("Word.Application")]; its startup folder is Word's default one,
// %UserProfile%\AppData\Roaming\Microsoft\Word\STARTUP.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveOptions { wdDoNotSaveChanges = 0, wdPromptToSaveChanges = -2, wdSaveChanges = -1 }

    public enum WdDefaultFilePath { wdStartupPath = 8 }

    public interface _Application
    {
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public interface _Document
    {
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    [ProgId("Word.Application")]
    public class Application : _Application
    {
        public Documents Documents { get; } = new Documents();
        public Options Options { get; } = new Options();

        // Quitting closes the open documents.
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            // The arguments are ignored, so nothing is saved or prompted, unlike Word.
            Documents.liste.Clear();
        }
    }

    public class Document : _Document
    {
        private readonly Documents owner;

        internal Document(Documents pOwner)
        {
            owner = pOwner;
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            owner.liste.Remove(this);
        }
    }

    public class Documents
    {
        internal readonly List<Document> liste = new List<Document>();

        public int Count { get { return liste.Count; } }

        // Index 1-based, as in Word.
        public Document Item(ref object Index)
        {
            return liste[Convert.ToInt32(Index) - 1];
        }
    }

    public class Options
    {
        public DefaultFilePath DefaultFilePath { get; } = new DefaultFilePath();
    }

    public class DefaultFilePath
    {
        /// <summary>
        /// Any Path gives the default startup folder under UserProfile, unlike Word, which returns
        /// the folder configured for each kind.
        /// </summary>
        public string this[WdDefaultFilePath Path]
        {
            get { return Environment.GetEnvironmentVariable("UserProfile") + "\\AppData\\Roaming\\Microsoft\\Word\\STARTUP"; }
        }
    }
}
