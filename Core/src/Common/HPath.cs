namespace Folio.Common
{
    /// <summary>
    /// Folders the program keeps its own files in.
    /// </summary>
    public static class HPath
    {
        /// <summary>
        /// The user's application-data folder for this program, made on first use.
        /// </summary>
        public static string UserAppDataPath
        {
            get
            {
                string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Folio");
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }

        private static System.IO.FileStream instanceLock;

        /// <summary>
        /// Locks the file name.lock in UserAppDataPath for the life of the process. False when
        /// another process holds it.
        /// </summary>
        public static bool LockInstance(string name)
        {
            var file = new System.IO.FileStream(System.IO.Path.Combine(UserAppDataPath, name + ".lock"), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
            try
            {
                file.Lock(0, 1);
                instanceLock = file;
                return true;
            }
            catch (System.IO.IOException)
            {
                file.Dispose();
                return false;
            }
        }
    }
}
