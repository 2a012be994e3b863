/*
 * Unit tests for the shared logic library, each of which sets the static fields of
 * SharedDataStructures it needs and then checks results. The tests cover the lookup of control
 * codes in their separate tables and the name of a component found through its draw command's
 * declaration line. They also cover an AES encrypt/decrypt round trip with the global key or a
 * given key, and file type detection from leading bytes. The last test reads values from the
 * reader rows held in static state.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Xunit;

namespace Folio.SharedDataStructure.Tests
{
    // One class: the tests share SharedDataStructures' static state.
    public class SharedLogicsTests
    {
        [Fact]
        public void ControlPropotiesReadsEachCodeInItsOwnTable()
        {
            // The three arguments are looked up independently: the first gives the property, the
            // second the data type and the third the data value.
            var r = SharedLogics.ControlPropoties(523, 651, 14);
            Assert.Equal("Resize", r.property);
            Assert.Equal("Integer Variable By ID", r.dataType);
            Assert.Equal(">=", r.dataValue);

            // 101 is "Left" as a property but "Windows App Version" as a data type.
            r = SharedLogics.ControlPropoties(101, 101, 101);
            Assert.Equal("Left", r.property);
            Assert.Equal("Windows App Version", r.dataType);
            // The same code has no entry in the data value table, so that field is null rather
            // than an exception.
            Assert.Null(r.dataValue);

            // With no arguments the method returns a tuple whose three fields are all null.
            r = SharedLogics.ControlPropoties();
            Assert.Null(r.property);
            Assert.Null(r.dataType);
            Assert.Null(r.dataValue);
        }

        [Fact]
        public void ComponentNamesAreFoundThroughTheDeclarationOfTheDrawCommand()
        {
            // The published app ID is the key that selects the list of procedure lines searched
            // below.
            SharedDataStructures.publishedApID = 7;
            // Only the line with ProcedureID -1 is treated as a declaration, so the first 6002
            // line's name must never be returned.
            SharedDataStructures.ProcedurelinesDictionary[7] = new List<ProcedurelinesClass>
            {
                new ProcedurelinesClass { ProcedureID = 3, CommandID = 6002, ObjectID = 5, objectNameResolved = "not a declaration" },
                new ProcedurelinesClass { ProcedureID = -1, CommandID = 6002, ObjectID = 5, objectNameResolved = "label5" },
                new ProcedurelinesClass { ProcedureID = -1, CommandID = 6003, ObjectID = 5, objectNameResolved = "panel5" },
            };

            // A modify command (6012 label, 6008 panel) looks up its draw command's declaration.
            Assert.Equal("label5", SharedLogics.getComponentsNameBy_ObjectID(5, 6012, "ObjectByID"));
            Assert.Equal("panel5", SharedLogics.getComponentsNameBy_ObjectID(5, 6008, "ObjectByID"));
            // A draw command itself is not a modify command, so it has no declaration to look up
            // and gives null.
            Assert.Null(SharedLogics.getComponentsNameBy_ObjectID(5, 6002, "ObjectByID"));
            // Otherwise the control type number picks the command: 306 -> 6003.
            Assert.Equal("panel5", SharedLogics.getComponentsNameBy_ObjectID(5, 0, null, 306));
            // Neither the mode string nor a control type number is given, so no command can be
            // chosen and the result is null.
            Assert.Null(SharedLogics.getComponentsNameBy_ObjectID(5, 6012, null));
        }

        [Fact]
        public void NewAESDecryptsWhatItEncrypted()
        {
            // The key and IV are set before Instance is taken, and the one-argument overloads
            // below use them.
            SharedDataStructures.newAESglobalKey = "global key";
            SharedDataStructures.newAESglobalIV = "global iv";
            var aes = NewAES.Instance;

            // The non-ASCII characters check that multi-byte text survives the round trip.
            string cipher = aes.EncryptString_AES("Grüße, Folio");
            Assert.NotEqual("Grüße, Folio", cipher);
            Assert.Equal("Grüße, Folio", aes.DecryptString_AES(cipher));

            // A different key must give a different cipher text, and decrypting it with the global
            // key must fail with a CryptographicException.
            string custom = aes.EncryptString_AES("Grüße, Folio", "other key");
            Assert.NotEqual(cipher, custom);
            Assert.Equal("Grüße, Folio", aes.DecryptString_AES(custom, "other key"));
            Assert.ThrowsAny<CryptographicException>(() => aes.DecryptString_AES(custom));

            // Empty input encrypts to "", and null input decrypts to "" instead of throwing.
            Assert.Equal("", aes.EncryptString_AES(""));
            Assert.Equal("", aes.DecryptString_AES(null));
        }

        [Fact]
        public void GetFileTypeKnowsPngAndIconSignatures()
        {
            Assert.Equal(SharedLogics.FileType.Image, SharedLogics.GetFileType(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D }));
            Assert.Equal(SharedLogics.FileType.Icon, SharedLogics.GetFileType(new byte[] { 0x00, 0x00, 0x01, 0x00 }));
            Assert.Equal(SharedLogics.FileType.Unknown, SharedLogics.GetFileType(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 }));
            // Three bytes are too short to hold the full signature, so the result is Unknown.
            Assert.Equal(SharedLogics.FileType.Unknown, SharedLogics.GetFileType(new byte[] { 0x89, 0x50, 0x4E }));

            // The extension comes from a signature at the start of the bytes only.
            Assert.Equal("png", SharedLogics.getTypeByStream(new byte[] { 0x89, 0x50, 0x4E, 0x47 }));
            Assert.Null(SharedLogics.getTypeByStream(new byte[] { 0x00, 0x42, 0x4D, 0x00 }));
        }

        [Fact]
        public void AReaderValueWithoutARowNumberComesFromTheCurrentRow()
        {
            // Rows are keyed by row number, and each row holds its column values in order.
            SharedDataStructures.hashTable = new Dictionary<int, List<object>>
            {
                [1] = new List<object> { "first", 1 },
                [2] = new List<object> { "second", 3 },
            };
            // Column names map to indexes into each row's list.
            SharedDataStructures.dictionary = new Dictionary<string, int> { ["Name"] = 0, ["Count"] = 1 };
            // Row 2 is the current row used whenever no row number is passed.
            SharedDataStructures.readerQueryPointer = 2;

            Assert.Equal("second", SharedLogics.getReaderValue("Name"));
            Assert.Equal("first", SharedLogics.getReaderValue("Name", 1));
            // The count 3 from the current row comes back as 3.0, paired with false.
            Assert.Equal(Tuple.Create(false, 3.0), SharedLogics.getReaderValueDouble("Count"));
        }
    }
}
