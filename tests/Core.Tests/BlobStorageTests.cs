using System;
using System.IO;
using System.Threading.Tasks;
using Folio.SharedDataStructure;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// Blob storage through BaseCore's own upload and download, against the Azurite emulator that .ci/run starts
    /// (ConnectionStrings:Storage of appsettings.json, its containers made by the start step).
    /// </summary>
    [Collection("Program")]
    public class BlobStorageTests
    {
        [Fact]
        public void AnUploadedFileDownloadsByteForByte()
        {
            string file = Path.GetTempFileName(), blob = "i15-" + Guid.NewGuid().ToString("N") + ".mp4";
            var bytes = new byte[300000];
            new Random(15).NextBytes(bytes);
            File.WriteAllBytes(file, bytes);
            using (var form = new CoreForm())
            {
                // A video is uploaded plain to the first container, as insertUserFilesnew does with a file (off the
                // form's thread, whose context has no message loop here).
                var core = new BaseCore(form);
                Task.Run(() => core.UploadFileToContainersAsync(file, "foliomedia", "foliomedia-n", blob, true)).Wait();
            }
            try
            {
                Assert.Equal(bytes, BaseCore.DownloadFromStreamDecryptedAsync("foliomedia", blob, true).ToArray());
            }
            finally
            {
                BaseCore.getBlockBlob("foliomedia", blob).DeleteIfExists();
                File.Delete(file);
            }
        }

        [Fact]
        public void AFileThatIsNotAVideoIsStoredEncryptedUnderTheVaultsKeyAndPlainBesideIt()
        {
            string file = Path.GetTempFileName(), blob = "i28-" + Guid.NewGuid().ToString("N") + ".png";
            var bytes = new byte[5000];
            new Random(28).NextBytes(bytes);
            File.WriteAllBytes(file, bytes);
            using (var form = new CoreForm())
            {
                // As a dropped file that is not a video: encrypted to the first container, plain to the second.
                var core = new BaseCore(form);
                Task.Run(() => core.UploadFileToContainersAsync(file, "foliomedia", "foliomedia-n", blob, false)).Wait();
            }
            try
            {
                var encrypted = BaseCore.getBlockBlob("foliomedia", blob);
                Assert.NotEqual(bytes, encrypted.DownloadContent().Value.Content.ToArray());
                Assert.Contains(SharedDataStructures.AppSettings["KeyVault:Uri"] + "keys/folioMediaFiles/", encrypted.GetProperties().Value.Metadata["encryptiondata"]);
                Assert.Equal(bytes, BaseCore.getBlockBlob("foliomedia-n", blob).DownloadContent().Value.Content.ToArray());
                Assert.Equal(bytes, BaseCore.DownloadFromStreamDecryptedAsync("foliomedia", blob, false).ToArray());
            }
            finally
            {
                BaseCore.getBlockBlob("foliomedia", blob).DeleteIfExists();
                BaseCore.getBlockBlob("foliomedia-n", blob).DeleteIfExists();
                File.Delete(file);
            }
        }
    }
}
