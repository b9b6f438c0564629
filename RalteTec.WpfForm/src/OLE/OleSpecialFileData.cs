/*
 * Holds two static placeholder strings for empty OLE content. blankBase64 is a PNG data URI that
 * OLEUtil.Change uses when a drawing has no options. blankKing is a text document for an empty
 * drawing.
 */
namespace RalteTec.WpfForm.OLE
{
    /// <summary>
    /// All content is in static fields, so instances carry no state.
    /// </summary>
    public class OleSpecialFileData
    {
        public OleSpecialFileData()
        {

        }
        /// <summary>
        /// Unlike EncodeFaceHtml output, this value carries the "data:image/png;base64," prefix;
        /// the field is not readonly, so any code can replace it.
        /// </summary>
        public static string blankBase64 = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAfQAAAC2CAIAAACgU+gOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAJ+SURBVHhe7dQBDQAADMOg+ze9+2hABDcAcuQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gBBcgcIkjtAkNwBguQOECR3gCC5AwTJHSBI7gA52wOviHvTOmsIvAAAAABJRU5ErkJggg==";
        /// <summary>
        /// Sections are Begin/End pairs separated by CRLF; SysConfig holds DrawingSettings as JSON
        /// encoded inside a JSON string, hence the double escaping, and the Atom and Bond sections
        /// inside Ctab are empty.
        /// </summary>
        public static string blankKing = "Begin Header\r\nRalteTec V2.2\r\n20180420\r\nEnd Header\r\nBegin Device\r\ndevice =[{\"device\":\"3\",\"version\":\"1.1.4.0\"}]\r\nEnd Device\r\nBegin SysConfig\r\n{ \"DrawingSettings\":\"{\\\"documentType\\\":1,\\\"fixedLength\\\":\\\"0.78\\\",\\\"spacing\\\":\\\"12\\\",\\\"lineWidth\\\":\\\"0.0312\\\",\\\"boldWidth\\\":\\\"0.0936\\\",\\\"marginWidth\\\":\\\"0.0312\\\",\\\"hashSpacing\\\":\\\"0.0624\\\",\\\"chainsAngle\\\":120,\\\"atomFontName\\\":\\\"Arial\\\",\\\"atomFontStyle\\\":1,\\\"atomFontSize\\\":10,\\\"textFontName\\\":\\\"Arial\\\",\\\"textFontStyle\\\":1,\\\"textFontSize\\\":10}\"}\r\nEnd SysConfig\r\nBegin Ctab\r\nBegin Atom\r\nEnd Atom\r\nBegin Bond\r\nEnd Bond\r\nEnd Ctab\r\nEND\r\n";

    }

}
