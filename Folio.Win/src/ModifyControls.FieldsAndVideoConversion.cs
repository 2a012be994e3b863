/*
 * Joins several video files into one MP4 and copies it into a caller's memory stream, using FFmpeg
 * through NReco. ConvertVideoToStream picks a temporary .mp4 path and hands the inputs to
 * concatMedia. concatMedia remuxes each input to an MPEG-TS file with makeTempFile, joins those
 * with FFmpeg's concat protocol and deletes them. The joined file is then read into the stream and
 * deleted. The partial class also holds the form's timers, database connections and shared logic
 * objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using CustomCombobox;
using Folio.SharedDataStructure;
using MySql.Data.MySqlClient;
using NReco.VideoConverter;
using File = System.IO.File;
using Timer = System.Windows.Forms.Timer;

namespace Folio.Win
{
    public partial class ModifyControls
    {
        /// <summary>
        /// Static fields here are shared by every ModifyControls instance; the three connections
        /// are separate objects built from the same connection string.
        /// </summary>
        public static int DraggingTimerTimeout = 0;
        public static MouseDraggingTimer DraggingTimer = new MouseDraggingTimer();
        OnClickDraggingTimer timer_singleclick = new OnClickDraggingTimer();
        public MySqlConnection selectCon = new MySqlConnection(SharedDataStructure.SharedDataStructures.connectionString);
        public MySqlConnection con = new MySqlConnection(SharedDataStructure.SharedDataStructures.connectionString);
        public MySqlConnection conInsert = new MySqlConnection(SharedDataStructure.SharedDataStructures.connectionString);
        public static int selectedLabel = 0;
        public static int selectedLabel2 = 0;
        public static Timer ClockTimer21 = new System.Windows.Forms.Timer();
        public static Timer ClockTimer2 = new System.Windows.Forms.Timer();
        public static SignalRLogics SignalR = new SignalRLogics();
        public static SharedLogics sharedLogics = new Folio.SharedDataStructure.SharedLogics();
        public float globalPDF_BaseFontSize = 10f;

        public MemoryStream ConvertVideoToStream(string[] inputVideoFile, MemoryStream outputStream)
        {
            try
            {
                string tempFile = Path.ChangeExtension(Path.GetTempFileName(), ".mp4");

                concatMedia(inputVideoFile, tempFile);

                using (FileStream tempStream = new FileStream(tempFile, FileMode.Open, FileAccess.Read))
                {
                    // CopyTo leaves the stream positioned after the copied bytes, so a caller
                    // reading it must rewind first.
                    tempStream.CopyTo(outputStream);
                }

                File.Delete(tempFile);


                return outputStream;
            }
            catch (Exception ex)
            {
                // Any failure, whether from FFmpeg or from file access, yields null instead of the
                // stream.
                return null;
            }
        }

        private static void concatMedia(string[] files, string output)
        {
            var ffjMpeg = new FFMpegConverter();
            List<string> tempFiles = new List<string>();

            foreach (string file in files)
            {
                tempFiles.Add(makeTempFile(file));
            }

            // The concat protocol joins the TS files byte by byte in input order, and -c copy
            // means nothing is re-encoded; aac_adtstoasc rewrites ADTS AAC audio into the form the
            // MP4 container needs.
            ffjMpeg.Invoke($"-i \"concat:{String.Join("|", tempFiles)}\" -c copy -bsf:a aac_adtstoasc -y \"{output}\"");

            foreach (string entry in tempFiles)
            {
                File.Delete(entry);
            }
        }

        private static string makeTempFile(string fileName)
        {
            var ffjMpeg = new FFMpegConverter();
            FileInfo fi = new FileInfo(fileName);
            // The .ts file sits beside the source with the same base name (a unique name when the
            // source is itself .ts), so two inputs named alike in one folder overwrite each other,
            // and any existing .ts there is replaced by -y.
            string output = Path.Combine(fi.DirectoryName, Path.GetFileNameWithoutExtension(fileName) + ".ts");
            if (string.Equals(output, fi.FullName, StringComparison.OrdinalIgnoreCase))
                output = Path.Combine(fi.DirectoryName, Path.GetFileNameWithoutExtension(fileName) + "." + Guid.NewGuid().ToString("N") + ".ts");
            // h264_mp4toannexb converts H.264 video to the Annex B start-code form that MPEG-TS
            // needs, so the copied streams can later be concatenated.
            ffjMpeg.Invoke($"-i \"{fileName}\" -c copy -bsf:v h264_mp4toannexb -f mpegts -y \"{output}\"");
            return output;
        }
    }
}
