namespace RalteTec.WpfForm
{
    /// <summary>
    /// Keys of the language strings that MainWindow looks up; each key is its own name in the
    /// language dictionaries.
    /// </summary>
    public static class StringKeyID
    {
        /// <summary>
        /// The values are the dictionary keys and must match them exactly, including case; a
        /// constant can be renamed only if its value stays.
        /// </summary>
        public const string ImportFail = "ImportFail";
        public const string PasteIUPACError = "PasteIUPACError";
        public const string PasteMolError = "PasteMolError";
        public const string PasteSMILESError = "PasteSMILESError";
        /// <summary>
        /// Lower-case names are kept because each name equals its key.
        /// </summary>
        public const string exportFail = "exportFail";
        public const string exportFileFilter = "exportFileFilter";
        public const string exportSuccess = "exportSuccess";
        public const string gPaletteNoStructural = "gPaletteNoStructural";
        public const string importFileDialogTitle = "importFileDialogTitle";
        public const string importFileFilter = "importFileFilter";
        public const string printPageError = "printPageError";
        public const string saveError = "saveError";
        public const string saveExtNotCorrect = "saveExtNotCorrect";
        public const string saveFailed = "saveFailed";
        public const string saveFileDialogTitle = "saveFileDialogTitle";
        public const string saveFileInUseNotReplace = "saveFileInUseNotReplace";
        public const string saveMol2000Failed = "saveMol2000Failed";
    }
}
