/*
 * Accumulates per-scan statistics. Every file reported through Update (the estimate pass) or the
 * Opt*Update methods (the optimize pass) is added to a running total. It then goes either to a
 * per-type OptTypeCounter keyed by SupportedFileType name or, for Unknown types, to a
 * per-extension TypeCounter created the first time that extension appears. Failed optimizations
 * are also tallied under skipped and under a counter keyed by the ErrorCode name, and item
 * counters are kept separately by ItemCounterType name. The fixed-key dictionaries are filled in
 * the constructor, so lookups depend on enum ToString names matching those keys exactly.
 */
using System;
using System.Collections.Generic;

namespace SharedCS.Counters
{
    public class ScanStateCountersBase : IScanStateCountersBase
    {
        /// <summary>
        /// Reading throws InvalidOperationException while the value is still NotDefined, which is
        /// what the constructor sets, so a caller must assign a status before any read.
        /// </summary>
        public ReportStatus Status
        {
            get
            {
                if (ReportStatus.NotDefined == _status)
                {
                   throw new InvalidOperationException("Cannot get ReportStatus until it has been set to a valid value.");
                }
                return _status;
            }

            set
            {
                _status = value;
            }
        }

        /// <summary>
        /// Starts as null from the constructor and is only stored and returned, with no validation.
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                return _errMsg;
            }

            set
            {
                _errMsg = value;
            }
        }
        public ScanStateCountersBase()
        {
            _estimatedReduction = new EstimatedReduction();
            _total = new TypeCounter("TotalCount");
            _supported = new TypeCounter("SupportedCount");
            _unsupported = new TypeCounter("UnsupportedCount");
            _notSelected = new TypeCounter("NotSelected");
            _skipped = new TypeCounter("Skipped");
            // Must stay after the _estimatedReduction assignment, because createOptimizableTypes
            // reads that field to give each OptTypeCounter its percentage. Run earlier, it would
            // find the field null and throw NullReferenceException.
            _optimizableTypes = createOptimizableTypes();
            _inaccessibleFolders = new List<string>();
            _exceptionalPaths = new List<string>();
            _unoptimizableTypes = new Dictionary<string, TypeCounter>();
            _notSelectedTypes = createNotSelectedTypes();
            _errorTypes = createErrorTypes();
            _status = ReportStatus.NotDefined;
            _errMsg = null;
            _itemCounterTypes = createItemCounterTypes();
        }

        public void Clear()
        {
        }

        /// <summary>
        /// Takes the time from the injected INowProvider. StartTime and EndTime remain
        /// default(DateTime) until Start and End are called.
        /// </summary>
        public void Start(INowProvider nowProvider)
        {
            _startScanTime = nowProvider.Now;
        }

        public void End(INowProvider nowProvider)
        {
            _endScanTime = nowProvider.Now;
        }

        public DateTime StartTime
        {
            get { return _startScanTime; }
        }

        public DateTime EndTime
        {
            get { return _endScanTime; }
        }

        /// <summary>
        /// The estimate-pass entry point. It is called once per file and does no optimization
        /// bookkeeping beyond the estimate.
        /// </summary>
        public void Update(SupportedFileType.Type fileType, string ext, ulong fileSize, bool isOptimizable)
        {
            bool found = false;
            // Every file counts toward the grand total before it is routed, so _total equals
            // supported plus unsupported.
            _total.Update(fileSize);

            // Unknown is the only value treated as unsupported. Any other value is looked up by
            // its enum name, so it must match a key from createOptimizableTypes, or the indexer
            // throws KeyNotFoundException.
            bool isSupported = (SupportedFileType.Type.Unknown != fileType);
            //added unoptimizable extension into specific directory 
            string strFileType = fileType.ToString();
            if (isSupported)
            {
                // When isOptimizable is false, the size moves into that counter's skipped totals
                // and lowers its estimated reclaim.
                _optimizableTypes[strFileType].UpdateEstimate(fileSize, isOptimizable);
                _supported.Update(fileSize);
                // Supported files stop here and never enter the per-extension dictionary.
                return;
            }
            if (! found)
            {
                // Unsupported files are counted once in _unsupported and once more under their own
                // extension below.
                _unsupported.Update(fileSize);

                // Determine if the extension in the unoptimizables dictionary, and
                // update it.
                bool inDict = false;
                // The match uses ordinal, case-sensitive string equality, so ".DOC" and ".doc"
                // become separate entries.
                foreach (KeyValuePair<string, TypeCounter> pair in _unoptimizableTypes)
                {
                    if (ext == pair.Key)
                    {
                        pair.Value.Update(fileSize);
                        inDict = true;
                        break;
                    }
                }

                // If it wasn't found in the dictionary, sanitize the string for 
                // presentation and put it in the dictionary
                if (! inDict)
                {
                    // First make sure we have a reasonable "name" for the display name
                    string newDisplayName = null;
                    // Display name examples: "" or null become "FileTypeNoExtension", ".xyz"
                    // becomes "xyz", and "xyz" stays unchanged.
                    if (string.IsNullOrEmpty(ext))
                    {
                        newDisplayName = "FileTypeNoExtension";
                    }
                    else if (ext.StartsWith("."))
                    {
                        newDisplayName = ext.Substring(1); // Strip off the preceding period (.)
                    }
                    else
                    {
                        newDisplayName = ext;
                    }

                    TypeCounter newUnoptimizablesEntry = new TypeCounter(newDisplayName);
                    newUnoptimizablesEntry.Update(fileSize);
                    // The raw ext, leading dot included, is the key. An empty ext becomes a real
                    // key, while Dictionary.Add throws ArgumentNullException for a null one.
                    _unoptimizableTypes.Add(ext, newUnoptimizablesEntry);
                }
            }
        }

        /// <summary>
        /// Paths are stored without the long-path prefix, and repeated calls with the same folder
        /// add duplicate entries to the list.
        /// </summary>
        public void UpdateInaccessibleFolder(string directory)
        {
            string processedDir = RemoveLongFilenamePrefix(directory);
            _inaccessibleFolders.Add(processedDir);
        }

        public void UpdateExceptionalPath(string path)
        {
            string processedPath = RemoveLongFilenamePrefix(path);
            _exceptionalPaths.Add(processedPath);
        }
        /// <summary>
        /// A null path throws NullReferenceException at the first StartsWith call.
        /// </summary>
        private string RemoveLongFilenamePrefix(string path)
        {
            // Strip off the long filename designation from the path name if it's present
            const string UNCLongFilenamePrefix = @"\\?\UNC";
            const string longFilenamePrefix = @"\\?\";
            string processedPath = null;
            // The UNC form is tested first because it also begins with the plain prefix. Otherwise
            // @"\\?\UNC\srv\share" would keep "UNC\" instead of becoming @"\\srv\share". The plain
            // case turns @"\\?\C:\dir" into @"C:\dir".
            if (path.StartsWith(UNCLongFilenamePrefix))
            {
                processedPath = @"\" + path.Substring(UNCLongFilenamePrefix.Length);
            }
            else if (path.StartsWith(longFilenamePrefix))
            {
                processedPath = path.Substring(longFilenamePrefix.Length);
            }
            else
            {
                processedPath = path;
            }
            return processedPath;
        }

        /// <summary>
        /// Passes Unknown with a zero optimized size and NoError, so OptUpdate takes only the
        /// unsupported-extension branch and skips the error tally.
        /// </summary>
        public void OptUnsupportedUpdate(string ext, ulong fileSize)
        {
            ulong optFileSize = 0;
            ErrorCodes.ErrorCode errorCode = ErrorCodes.ErrorCode.NoError;
            SupportedFileType.Type fileType = SupportedFileType.Type.Unknown;
            OptUpdate(fileType, ext, fileSize, optFileSize, errorCode);
        }

        /// <summary>
        /// A nonzero optFileSize records the real saving. A zero optFileSize with NoError matches
        /// neither branch in OptUpdate, so only _total and _supported change.
        /// </summary>
        public void OptSuccessUpdate(SupportedFileType.Type fileType, string ext, ulong fileSize, ulong optFileSize)
        {
            ErrorCodes.ErrorCode errorCode = ErrorCodes.ErrorCode.NoError;
            OptUpdate(fileType, ext, fileSize, optFileSize, errorCode);
        }

        /// <summary>
        /// A zero size combined with a real code counts as a failure, which updates the type's
        /// skipped totals, _skipped and the per-code counter. Passing NoError here skips all of
        /// that.
        /// </summary>
        public void OptFailureUpdate(SupportedFileType.Type fileType, string ext, ulong fileSize, ErrorCodes.ErrorCode errorCode)
        {
            ulong optFileSize = 0;
            OptUpdate(fileType, ext, fileSize, optFileSize, errorCode);
        }

        public void OptNotSelectedUpdate(SupportedFileType.Type fileType, string ext, ulong fileSize)
        {
            // Bypasses OptUpdate, so the file adds to no OptTypeCounter and to no reclaim total.
            // fileType must be one of the eight names in createNotSelectedTypes, because Unknown
            // has no key there and the indexer would throw KeyNotFoundException.
            _total.Update(fileSize);
            _supported.Update(fileSize);
            string strFileType = fileType.ToString();
            _notSelected.Update(fileSize);
            // Not-selected files count as supported and also as the SupportedNotSelected error.
            _notSelectedTypes[strFileType].Update(fileSize);

            //notSelect update "other" type
            //Attach with error type
            ErrorCodes.ErrorCode errorType = ErrorCodes.ErrorCode.SupportedNotSelected;
            _errorTypes[errorType.ToString()].Update(fileSize);
        }

        /// <summary>
        /// Shared by the three Opt*Update wrappers. The choice between success and failure rests on
        /// the pair (optFileSize, errorCode), not on either one alone.
        /// </summary>
        private void OptUpdate(SupportedFileType.Type fileType, string ext, ulong fileSize, ulong optFileSize, ErrorCodes.ErrorCode errorCode)
        {
            _total.Update(fileSize);

            bool isSupported = (SupportedFileType.Type.Unknown != fileType);
            //added unoptimizable extension into specific directory 
            string strFileType = fileType.ToString();
            if (isSupported)
            {
                // Example: fileSize 1000, optFileSize 400 and NoError call UpdateOptSuccess, which
                // adds 600 to that type's Reclaimed.
                if ((optFileSize > 0) && (errorCode == ErrorCodes.ErrorCode.NoError))
                {
                    _optimizableTypes[strFileType].UpdateOptSuccess(fileSize, optFileSize);
                }
                else if ( (optFileSize == 0) && (errorCode != ErrorCodes.ErrorCode.NoError) ) 
                {
                    // Failure: the whole file size goes to the type's skipped bytes, and the file
                    // is still counted once in that type's total.
                    _optimizableTypes[strFileType].UpdateOptFailure(fileSize);
                }
                // Supported files are counted here whichever branch ran, including the case where
                // neither branch matched.
                _supported.Update(fileSize);
            }
            else
            {
                //Handle unsupported file types
                _unsupported.Update(fileSize);

                // Determine if the extension in the unoptimizables dictionary, and
                // update it.
                bool inDict = false;
                foreach (KeyValuePair<string, TypeCounter> pair in _unoptimizableTypes)
                {
                    if (ext == pair.Key)
                    {
                        pair.Value.Update(fileSize);
                        inDict = true;
                        break;
                    }
                }

                // If it wasn't found in the dictionary, sanitize the string for 
                // presentation and put it in the dictionary
                if (!inDict)
                {
                    // First make sure we have a reasonable "name" for the display name
                    string newDisplayName = null;
                    if (string.IsNullOrEmpty(ext))
                    {
                        newDisplayName = "FileTypeNoExtension";
                    }
                    else if (ext.StartsWith("."))
                    {
                        newDisplayName = ext.Substring(1); // Strip off the preceding period (.)
                    }
                    else
                    {
                        newDisplayName = ext;
                    }

                    TypeCounter newUnoptimizablesEntry = new TypeCounter(newDisplayName);
                    newUnoptimizablesEntry.Update(fileSize);
                    _unoptimizableTypes.Add(ext, newUnoptimizablesEntry);
                }
            }

            //Handle unsuccessfully optimized file type
            if ((optFileSize == 0) && (errorCode != ErrorCodes.ErrorCode.NoError))
            {
                _skipped.Update(fileSize);
                // NoError, the one code missing from createErrorTypes, never reaches this line.
                _errorTypes[errorCode.ToString()].Update(fileSize);
            }
        }

        /// <summary>
        /// Update item counter types
        /// </summary>
        /// <param name="itemType">item counter name</param>
        /// <param name="fileSize">number of items ignored, not readable</param>
        /// <param name="attachmentCount">Number of items be called within the scanning behavior</param>
        /// <param name="attachmentSize">total attachment or child size of an item</param>
        public void UpdateItemCounter(ItemCounterType.Type itemType, ulong fileSize, long attachmentCount, ulong attachmentSize)
        {
            // The enum name must be a key from createItemCounterTypes. Every member shown has one,
            // but an undefined cast value would throw KeyNotFoundException.
            _itemCounterTypes[itemType.ToString()].Update(fileSize, attachmentSize, attachmentCount);
        }

        public ITypeCounter TotalCount
        {
            get { return _total; }
        }

        /// <summary>
        /// Sums Reclaimed over the eight OptTypeCounters. Not-selected and unsupported files never
        /// reach those counters, so they add nothing to the result.
        /// </summary>
        public void TotalReduction(out ulong totalReduction)
        {
            totalReduction = 0;
            foreach (KeyValuePair<string, OptTypeCounter> val in _optimizableTypes)
            {
                totalReduction += val.Value.Reclaimed;
            }
        }

        /// <summary>
        /// These per-type properties return the live internal counters, not copies, and rely on
        /// their literal keys matching createOptimizableTypes.
        /// </summary>
        public IOptTypeCounter PowerPointCount
        {
            get { return _optimizableTypes["PowerPoint"]; }
        }

        public IOptTypeCounter WordCount
        {
            get { return _optimizableTypes["Word"]; }
        }

        public IOptTypeCounter ExcelCount
        {
            get { return _optimizableTypes["Excel"]; }
        }

        public IOptTypeCounter PDFCount
        {
            get { return _optimizableTypes["PDF"]; }
        }

        public IOptTypeCounter JPEGCount
        {
            get { return _optimizableTypes["JPEG"]; }
        }

        public IOptTypeCounter ZipCount
        {
            get { return _optimizableTypes["ZIP"]; }
        }

        public IOptTypeCounter TIFFCount
        {
            get { return _optimizableTypes["TIFF"]; }
        }

        public IOptTypeCounter PNGCount
        {
            get { return _optimizableTypes["PNG"]; }
        }

        /// <summary>
        /// The aggregate counters are likewise returned live, so a caller's updates through them
        /// change the scan totals.
        /// </summary>
        public ITypeCounter SupportedCount
        {
            get { return _supported; }
        }
        
        public ITypeCounter UnsupportedCount
        {
            get { return _unsupported; }
        }

        public ITypeCounter NotSelected
        {
            get { return _notSelected; }
        }

        public ITypeCounter SkippedCount
        {
            get { return _skipped; }
        }

        /// <summary>
        /// Builds a new list ordered by TotalFileSize from largest to smallest, by sorting in
        /// ascending order and then reversing. For example, sizes 10, 30, 20 come out as 30, 20,
        /// 10. List.Sort is not stable, so entries with equal sizes may come back in any order.
        /// </summary>
        public IList<ITypeCounter> UnOptimizableTypes
        {
            get
            {
                List<KeyValuePair<String, TypeCounter>> sortedList =
                    new List<KeyValuePair<String, TypeCounter>>(_unoptimizableTypes);
                // Sort from smallest to greatest...
                sortedList.Sort(delegate(KeyValuePair<String, TypeCounter> firstPair, KeyValuePair<String, TypeCounter> nextPair)
                {
                    return firstPair.Value.TotalFileSize.CompareTo(nextPair.Value.TotalFileSize);
                }
            );
                // ...then reverse it
                sortedList.Reverse();

                List<ITypeCounter> unOptimizableTypes = new List<ITypeCounter>();

                foreach (KeyValuePair<string, TypeCounter> typeCount in sortedList)
                {
                    unOptimizableTypes.Add(typeCount.Value);
                }
                return unOptimizableTypes;
            }
        }

        /// <summary>
        /// Returns a new dictionary on every read, so adding or removing keys there does not touch
        /// _errorTypes. The counter objects inside are still shared.
        /// </summary>
        public IDictionary<string, ITypeCounter> SkippedErrorTypes
        {
            get
            {
                return ConcreteToAbstract(_errorTypes);
            }
        }

        /// <summary>
        /// Returns the internal list itself, so changes a caller makes are seen by this object.
        /// </summary>
        public List<string> InaccessibleFolders
        {
            get { return _inaccessibleFolders; }
        }

        public List<string> ExceptionalPaths
        {
            get { return _exceptionalPaths; }
        }

        public IDictionary<string, ITypeCounter> NotSelectedTypes
        {
            get
            {
                return ConcreteToAbstract(_notSelectedTypes);
            }
        }

        public IDictionary<string, ITypeItemCounter> ItemCounterTypes
        {
            get
            {
                return ConcreteToAbstract(_itemCounterTypes);
            }
        }

        /// <summary>
        /// Built on every read by summing all six item counters into a new TypeItemCounter named
        /// itemsTotal. The result is not stored, so changes to it do not persist.
        /// </summary>
        public ITypeItemCounter TotalItemCount
        {
            get
            {
                ulong totalEmailSize = 0;
                ulong totalAttSize = 0;
                long totalEmailCount = 0;
                long totalAttCount = 0;
                foreach (KeyValuePair<string, TypeItemCounter> val in _itemCounterTypes)
                {
                    totalEmailSize += val.Value.Size;
                    totalEmailCount += val.Value.Count;
                    totalAttCount += val.Value.AttachmentCount;
                    totalAttSize += val.Value.AttachmentSize;
                }

                return new TypeItemCounter("itemsTotal", totalEmailCount, totalAttCount, totalEmailSize, totalAttSize);
            }
        }
        
        /// <summary>
        /// Keys must equal the SupportedFileType.Type names that OptNotSelectedUpdate looks up
        /// through ToString.
        /// </summary>
        private Dictionary<string, TypeCounter> createNotSelectedTypes()
        {
            return new Dictionary<string, TypeCounter>(){ 
                {"PowerPoint", new TypeCounter("PowerPoint")}, 
                {"Word", new TypeCounter("Word")}, 
                {"Excel", new TypeCounter("Excel")}, 
                {"PDF", new TypeCounter("PDF")}, 
                {"JPEG", new TypeCounter("JPEG")},
                {"ZIP", new TypeCounter("ZIP")},
                {"TIFF", new TypeCounter("TIFF")},
                {"PNG", new TypeCounter("PNG")}
            };
        }

        /// <summary>
        /// Each counter gets its percentage from _estimatedReduction at construction, for example
        /// PowerPoint 66 and ZIP 4, and keeps it for the rest of the scan.
        /// </summary>
        private Dictionary<string, OptTypeCounter> createOptimizableTypes()
        {
            return new Dictionary<string, OptTypeCounter>(){ 
                {"PowerPoint", new OptTypeCounter("PowerPoint", _estimatedReduction.GetPercentageReduction(SupportedFileType.Type.PowerPoint))}, 
                {"Word", new OptTypeCounter("Word", _estimatedReduction.GetPercentageReduction(SupportedFileType.Type.Word))}, 
                {"Excel", new OptTypeCounter("Excel", _estimatedReduction.GetPercentageReduction(SupportedFileType.Type.Excel))}, 
                {"PDF", new OptTypeCounter("PDF", _estimatedReduction.GetPercentageReduction(SupportedFileType.Type.PDF))}, 
                {"JPEG", new OptTypeCounter("JPEG", _estimatedReduction.GetPercentageReduction(SupportedFileType.Type.JPEG))},
                {"ZIP", new OptTypeCounter("ZIP", _estimatedReduction.GetPercentageReduction(SupportedFileType.Type.ZIP))},
                {"TIFF", new OptTypeCounter("TIFF", _estimatedReduction.GetPercentageReduction(SupportedFileType.Type.TIFF))},
                {"PNG", new OptTypeCounter("PNG", _estimatedReduction.GetPercentageReduction(SupportedFileType.Type.PNG))},
            };
        }

        /// <summary>
        /// Holds one key for every ErrorCode member except NoError, each with a matching display
        /// name. Adding a member to ErrorCode requires a key here, or OptUpdate's lookup throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, TypeCounter> createErrorTypes()
        {
            return new Dictionary<string, TypeCounter>() {
                {"AlreadyOptimized", new TypeCounter(("AlreadyOptimized"))},
                {"CannotReduce", new TypeCounter(("CannotReduce"))},
                {"SupportedNotSelected", new TypeCounter(("SupportedNotSelected"))},
                {"NotWithinDateLimit", new TypeCounter(("NotWithinDateLimit"))},
                {"OffLine", new TypeCounter(("OffLine"))},
                {"ReadOnly", new TypeCounter(("ReadOnly"))},
                {"Encrypted", new TypeCounter(("Encrypted"))},
                {"JPEGFailsCriteria", new TypeCounter(("JPEGFailsCriteria"))},
                {"UnknownError", new TypeCounter(("UnknownError"))},
                {"UnsupportedType", new TypeCounter(("UnsupportedType"))},
                {"FileInUse", new TypeCounter(("FileInUse"))},
                {"OldOfficeVersion", new TypeCounter(("OldOfficeVersion"))},
                {"TaggingFailed", new TypeCounter(("TaggingFailed"))},
                {"Unparsable", new TypeCounter(("Unparsable"))},
                {"FastSaved", new TypeCounter(("FastSaved"))},
                {"PDFError", new TypeCounter(("PDFError"))},
                {"DeletedMovedRenamed", new TypeCounter(("DeletedMovedRenamed"))},
                {"PipeError", new TypeCounter(("PipeError"))},
                {"PDFSubset", new TypeCounter(("PDFSubset"))},
                {"FutureVersion", new TypeCounter(("FutureVersion"))},
                {"OutOfSpace", new TypeCounter(("OutOfSpace"))},
                {"NotSavedByOffice", new TypeCounter(("NotSavedByOffice"))},
                {"UnsupportedTIFFFile", new TypeCounter(("UnsupportedTIFFFile"))},
                {"UnsupportedTIFFTags", new TypeCounter(("UnsupportedTIFFTags"))},
            };
        }

        /// <summary>
        /// Keys and display names come from the enum's own ToString, so renaming a member keeps the
        /// keys aligned, unlike the literal keys used in the other factories.
        /// </summary>
        private Dictionary<string, TypeItemCounter> createItemCounterTypes()
        {
            Dictionary<string, TypeItemCounter> typeItemCounterDict = new Dictionary<string, TypeItemCounter>();
            typeItemCounterDict.Add(ItemCounterType.Type.itemsIgnored.ToString(), new TypeItemCounter(ItemCounterType.Type.itemsIgnored.ToString()));
            typeItemCounterDict.Add(ItemCounterType.Type.itemsUnread.ToString(), new TypeItemCounter(ItemCounterType.Type.itemsUnread.ToString()));
            typeItemCounterDict.Add(ItemCounterType.Type.itemsNotWithinDateLimit.ToString(), new TypeItemCounter(ItemCounterType.Type.itemsNotWithinDateLimit.ToString()));
            typeItemCounterDict.Add(ItemCounterType.Type.itemsAlreadyOptimised.ToString(), new TypeItemCounter(ItemCounterType.Type.itemsAlreadyOptimised.ToString()));
            typeItemCounterDict.Add(ItemCounterType.Type.itemsCandidate.ToString(), new TypeItemCounter(ItemCounterType.Type.itemsCandidate.ToString()));
            typeItemCounterDict.Add(ItemCounterType.Type.itemsError.ToString(), new TypeItemCounter(ItemCounterType.Type.itemsError.ToString()));
            return typeItemCounterDict;
        }

        /// <summary>
        /// Copies the pairs into a dictionary typed by interface, because generic invariance stops
        /// Dictionary&lt;string, TypeCounter&gt; from being assigned to IDictionary&lt;string,
        /// ITypeCounter&gt;.
        /// </summary>
        private IDictionary<string, ITypeCounter> ConcreteToAbstract(IDictionary<string, TypeCounter> dict)
        {
            Dictionary<string, ITypeCounter> result = new Dictionary<string, ITypeCounter>();
            foreach (var pair in dict)
            {
                result.Add(pair.Key, pair.Value);
            }
            return result;
        }

        private IDictionary<string, IOptTypeCounter> ConcreteToAbstract(IDictionary<string, OptTypeCounter> dict)
        {
            Dictionary<string, IOptTypeCounter> result = new Dictionary<string, IOptTypeCounter>();
            foreach (var pair in dict)
            {
                result.Add(pair.Key, pair.Value);
            }
            return result;
        }

        private IDictionary<string, ITypeItemCounter> ConcreteToAbstract(IDictionary<string, TypeItemCounter> dict)
        {
            Dictionary<string, ITypeItemCounter> result = new Dictionary<string, ITypeItemCounter>();
            foreach (var pair in dict)
            {
                result.Add(pair.Key, pair.Value);
            }
            return result;
        }

        /// <summary>
        /// Remain default(DateTime) until Start and End are called.
        /// </summary>
        private DateTime _startScanTime;
        private DateTime _endScanTime;

        private TypeCounter _total;
        private TypeCounter _supported;
        private TypeCounter _unsupported;
        private TypeCounter _notSelected;
        private TypeCounter _skipped;
        private List<string> _inaccessibleFolders;
        private List<string> _exceptionalPaths;
        /// <summary>
        /// Keyed by the raw extension and filled lazily. The other dictionaries are keyed by enum
        /// names and fixed at construction.
        /// </summary>
        private Dictionary<string, TypeCounter> _unoptimizableTypes;
        private Dictionary<string, TypeCounter> _notSelectedTypes;
        private Dictionary<string, OptTypeCounter> _optimizableTypes;
        private Dictionary<string, TypeCounter> _errorTypes;
        private IEstimatedReduction _estimatedReduction;
        private Dictionary<string, TypeItemCounter> _itemCounterTypes;
        /// <summary>
        /// NotDefined until a caller assigns it, and the Status getter refuses to return that
        /// value.
        /// </summary>
        private ReportStatus _status;
        private string _errMsg;
    }
}
