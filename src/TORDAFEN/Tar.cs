using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Tar;

namespace TORDAFEN
{
    /// <summary>
    /// Packs files into a tar archive and unpacks it again (the .ksx project file), through
    /// SharpZipLib. Members are stored under their file names alone.
    /// </summary>
    public class Tar
    {
        public class Options
        {
            /// <summary>The folder the members are extracted into.</summary>
            public string TmpFolder;
        }

        public static void CreateArchive(string archive, string[] files)
        {
            using (TarOutputStream tar = new TarOutputStream(File.Create(archive), Encoding.UTF8))
            {
                foreach (string file in files)
                {
                    TarEntry entry = TarEntry.CreateTarEntry(Path.GetFileName(file));
                    entry.Size = new FileInfo(file).Length;
                    tar.PutNextEntry(entry);
                    using (FileStream input = File.OpenRead(file))
                    {
                        input.CopyTo(tar);
                    }
                    tar.CloseEntry();
                }
            }
        }

        /// <summary>
        /// Throws TarException when the file is not a tar archive.
        /// </summary>
        public static void Extract(string archive, Options options)
        {
            using (FileStream input = File.OpenRead(archive))
            using (TarArchive tar = TarArchive.CreateInputTarArchive(input, Encoding.UTF8))
            {
                tar.ExtractContents(options.TmpFolder);
            }
        }
    }
}
