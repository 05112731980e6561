/*
 * Keeps a live list of typed setting properties for image optimisation and hidden-content removal,
 * alongside a list of named profiles that each hold their own property list. The public typed
 * properties read and write the live list. Each one looks up the first entry whose
 * ExternalSettingType matches and casts it to the expected property class. Restoring a profile
 * replaces the live list with clones of the profile's properties, and updating an existing profile
 * stores clones of the live list back. SettingsPersistencyHelper turns each profile into string
 * key/value pairs and rebuilds it from them, always starting from the fresh default list that
 * GeneratePropertiesList builds. That method also resets the current profile pair. Adding,
 * updating or removing a profile raises SettingsProfilesChanged.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using NLog;
using System.Collections.ObjectModel;
using System.Management;

#endregion

namespace SharedCS.Settings
{
    /// <summary>
    /// Settings model for image optimisation and hidden-content removal. It holds the live property
    /// list plus the saved named profiles, and converts profiles to and from key/value lists for
    /// persistence.
    /// </summary>
    public class SettingsModel : ISettings, ISettingsValuesMutable, ISettingsValuesImmutable, IProfileChooser, IProfilesAccessor
    {

        #region SettingsModelProperty definitions

        #region SettingsTypes
        /// <summary>
        /// Values start at 2 and count up by one, so ImgOptWordResize is 3 and
        /// HidContExcelCleanExcessCellFormatting is 40. MaxInternalSettingType is an alias of that
        /// last member, not an extra value, so it also equals 40.
        /// </summary>
        public enum InternalSettingType
        {
            ImgOptPowerPointResize = 2,
            ImgOptWordResize,
            ImgOptExcelResize,
            ImgOptPowerPointWidth,
            ImgOptWordWidth,
            ImgOptExcelWidth,
            ImgOptPowerPointHeight,
            ImgOptWordHeight,
            ImgOptExcelHeight,
            ImgOptPowerPointJPEGQuality,
            ImgOptWordJPEGQuality,
            ImgOptExcelJPEGQuality,
            ImgOptPowerPointAllowQuant,
            ImgOptWordAllowQuant,
            ImgOptExcelAllowQuant,
            ImgOptPowerPointAllowJPEG,
            ImgOptWordAllowJPEG,
            ImgOptExcelAllowJPEG,
            ImgOptPDFAllowJPEG,
            ImgOptPDFResize,
            ImgOptPDFWidth,
            ImgOptPDFHeight,
            ImgOptPDFJPEGQuality,
            ImgOptPDFSubsetFonts,
            ImgOptJPEGResize,
            ImgOptJPEGWidth,
            ImgOptJPEGHeight,
            ImgOptJPEGJPEGQuality,
            ImgOptPowerPointIncludeSlideMasters,
            HidContPowerPointDiscardCropped,
            HidContWordDiscardCropped,
            HidContExcelDiscardCropped,
            HidContPowerPointFlattenEmbedded,
            HidContWordFlattenEmbedded,
            HidContExcelFlattenEmbedded,
            HidContPDFDeletePrivateData,
            HidContJPEGRemoveEXIF,
            HidContWordRemove2007Compatibility,
            HidContExcelCleanExcessCellFormatting,

            //all internal setting types should lie within this range
            MaxInternalSettingType = HidContExcelCleanExcessCellFormatting
        }

        public enum OptimizationPreset
        {
            Default,
            Conservative,
            Custom
        }

        #endregion

        #region AbstractSettingsModelProperty / IAbstractSettingsModelProperty

        /// <summary>
        /// This common contract lets the live list mix boolean, integer and dimension properties in
        /// one list. The model's lookups by setting type go through GetExternalSettingType, and
        /// profile copies go through Clone.
        /// </summary>
        public interface IAbstractSettingsModelProperty
        {
            ExternalSettingType GetExternalSettingType();
            void SetToDefaultValue();
            /// <summary>
            /// Returns true only when a real range applies. Implementations with no range return
            /// false and set both bounds to -1.
            /// </summary>
            bool HasConstraint(out int min, out int max);
            bool IsDefaultValue();
            /// <summary>
            /// Profile restore and update rely on this returning a new object with the same values.
            /// Each implementation in this class builds one through a copy constructor.
            /// </summary>
            SettingsModel.IAbstractSettingsModelProperty Clone();
        }

        /// <summary>
        /// Holds one value of type T that is saved under a single key, together with its fixed
        /// default. All subclasses in this class use int or bool for T, so assigning the fields
        /// copies the values themselves.
        /// </summary>
        private abstract class AbstractSettingsSingleKeyModelProperty<T> : IAbstractSettingsModelProperty
        {
            #region AbstractSettingsModelProperty specific
            private readonly T _defaultValue;
            /// <summary>
            /// This field is internal so SettingsPersistencyHelper can write loaded values without
            /// going through CurrentSetting. That matters for the JPEG dimensions subclass, whose
            /// own CurrentSetting takes a list index rather than the stored number.
            /// </summary>
            internal T _currentValue;
            #endregion

            #region IAbstractSettingsModelProperty specific
            private readonly InternalSettingType _settingType;
            /// <summary>
            /// Every model lookup matches on this field. The width and height sub-properties of a
            /// dimensions property are built with the parent's external type, but they are not in
            /// the model's list, so they never clash in a lookup.
            /// </summary>
            private readonly ExternalSettingType _externalSettingType;
            /// <summary>
            /// This is the persistence key. The helper compares loaded keys against it with an
            /// exact, case-sensitive string match.
            /// </summary>
            internal readonly string _regKey;
            #endregion

            #region AbstractSettingsModelProperty methods

            /// <summary>
            /// A caller can use this to validate a value before assigning it. CurrentSetting never
            /// calls it, so an out-of-range value can still be stored.
            /// </summary>
            public abstract bool IsValid(T theValue);
            public abstract bool HasConstraint(out int min, out int max);

            #endregion

            #region IAbstractSettingsModelProperty methods
            /// <summary>
            /// Every subclass returns _regKey here, while the persistence helper reads _regKey
            /// directly.
            /// </summary>
            public abstract string GetRegKey();

            /**
             About Coping
             Since peers in the inheritance hierarchy don't have access to these fields, we have to content ourselves with a copy constructor and 
             a virtual Clone method. This is no biggie as we were never supposed to do subtractions or multiplications anyways!
            */
            public abstract IAbstractSettingsModelProperty Clone();

            /// <summary>
            /// The current value starts equal to the default, so a new property reports
            /// IsDefaultValue as true.
            /// </summary>
            public AbstractSettingsSingleKeyModelProperty(InternalSettingType type, ExternalSettingType externalType, string regKey, T defaultValue)
            {
                _defaultValue = defaultValue;
                _settingType = type;
                _regKey = regKey;
                _externalSettingType = externalType;
                _currentValue = _defaultValue;
            }

            /// <summary>
            /// Copies every field by assignment. Because T is int or bool in every subclass here,
            /// this already gives the clone its own value, and subclasses only need to copy their
            /// extra fields.
            /// </summary>
            public AbstractSettingsSingleKeyModelProperty(AbstractSettingsSingleKeyModelProperty<T> rhs)
            {
                _defaultValue = rhs._defaultValue;
                _currentValue = rhs._currentValue;
                _settingType = rhs._settingType;
                _externalSettingType = rhs._externalSettingType;
                _regKey = rhs._regKey;
            }
            /// <summary>
            /// The setter has no IsValid check and raises no change notification, so range rules
            /// must be applied by whoever assigns the value.
            /// </summary>
            public T CurrentSetting
            {
                get
                {
                    return _currentValue;
                }
                set
                {
                    _currentValue = value;
                }
            }
            public ExternalSettingType GetExternalSettingType()
            {
                return _externalSettingType;
            }
            public void SetToDefaultValue()
            {
                _currentValue = _defaultValue;
            }

            public bool IsDefaultValue() { 
                // Compares with Equals, so a null reference-type value would throw. Only int and
                // bool are used here.
                return _currentValue.Equals(_defaultValue);
            }
            #endregion

        }

        /// <summary>
        /// An integer setting with an inclusive range from _min to _max. JPEG quality uses 1 to 9,
        /// so 9 is valid and 10 is not. Passing -1 for either bound turns the range off completely.
        /// </summary>
        private class IntegerSettingsModelProperty : AbstractSettingsSingleKeyModelProperty<int>
        {
            #region IntegerSettingsModelProperty specific
            private readonly int _min;
            private readonly int _max;
            #endregion

            /// <summary>
            /// Stores the bounds as given without checking that min is below max.
            /// </summary>
            public IntegerSettingsModelProperty(InternalSettingType type, ExternalSettingType externalType, string regKey, int min, int max, int defaultValue)
                    : base(type, externalType,  regKey, defaultValue)
            {
                _min = min;
                _max = max;
            }

            #region AbstractSettingsSingleKeyModelProperty methods

            public IntegerSettingsModelProperty(IntegerSettingsModelProperty ismp)
                : base(ismp)
            {
                _max = ismp._max;
                _min = ismp._min;
            }

            public override IAbstractSettingsModelProperty Clone()
            {
                return new IntegerSettingsModelProperty(this);
            }

            #endregion

            #region IAbstractSettingsModelProperty methods

            public override string GetRegKey()
            {
                return _regKey;
            }

            #endregion

            #region IntegerSettingsModelProperty methods
            /// <summary>
            /// -1 in either bound means no limit, so every value passes.
            /// </summary>
            public override bool IsValid(int value)
            {
                // With min 1 and max 9, the value 0 fails and 5 passes. With min -1 and max 9,
                // even 100 passes, because the range only applies when both bounds are set.
                return (_min != -1 && _max != -1 && (value < _min || value > _max)) ? false : true;
            }

            public override bool HasConstraint(out int min, out int max)
            {
                min = _min;
                max = _max;
                // The bounds are handed out even on a false return. For example, bounds of (1, 9)
                // return true, while (-1, 9) return false but still report a max of 9. Callers
                // should check the return value before using min or max.
                return (_min == -1 || _max == -1) ? false : true;
            }

            #endregion
        }


        /// <summary>
        /// A boolean setting: both values are valid, and no numeric range applies.
        /// </summary>
        private class BooleanSettingsModelProperty : AbstractSettingsSingleKeyModelProperty<bool>
        {

            public BooleanSettingsModelProperty(InternalSettingType type, ExternalSettingType externalType,string regKey, bool defaultValue)
                : base(type, externalType, regKey, defaultValue)
            {

            }

            #region AbstractSettingsSingleKeyModelProperty methods

            public BooleanSettingsModelProperty(BooleanSettingsModelProperty rhs)
                : base(rhs)
            {

            }

            public override IAbstractSettingsModelProperty Clone()
            {
                return new BooleanSettingsModelProperty(this);
            }

            #endregion

            #region IAbstractSettingsModelProperty methods

            public override string GetRegKey()
            {
                return _regKey;
            }
            #endregion

            #region BooleanSettingsModelProperty methods
            public override bool IsValid(bool value)
            {
                return true;
            }

            public override bool HasConstraint(out int min, out int max)
            {
                min = -1;
                max = -1;
                return false;
            }
            #endregion

        }


        /// <summary>
        /// Stores the position of a choice in a list of display strings rather than the text
        /// itself, which is why T is int.
        /// </summary>
        private class StringSettingsModelProperty : AbstractSettingsSingleKeyModelProperty<int>
        {
            #region StringSettingsModelProperty specific

            /// <summary>
            /// These are the choices that the stored index points into. IsValid accepts 0 up to
            /// Count minus one, so 0 to 2 for three strings.
            /// </summary>
            private readonly List<string> _strings;

            #endregion

            /// <summary>
            /// The caller's list is kept by reference here. The copy constructor, by contrast,
            /// builds a new list.
            /// </summary>
            public StringSettingsModelProperty(InternalSettingType type, ExternalSettingType externalType, string regKey, List<string> strings, int defaultValue)
                    : base(type, externalType, regKey, defaultValue)
            {
                _strings = strings;
            }

            #region AbstractSettingsSingleKeyModelProperty methods

            /// <summary>
            /// Builds a new list and new string objects for the copy, so the clone does not hold
            /// the source's list.
            /// </summary>
            public StringSettingsModelProperty(StringSettingsModelProperty rhs)
                : base(rhs)
            {
                _strings = new List<string>();
                foreach (string s in rhs._strings)
                {
                    _strings.Add(new string(s.ToCharArray()));
                }
            }

            public override IAbstractSettingsModelProperty Clone()
            {
                return new StringSettingsModelProperty(this);
            }
            #endregion

            #region IAbstractSettingsModelProperty methods

            public override string GetRegKey()
            {
                return _regKey;
            }
            #endregion

            #region StringSettingsModelProperty methods
            public override bool IsValid(int entryNum)
            {
                return entryNum >= 0 && entryNum < _strings.Count;
            }

            /// <summary>
            /// Returns the internal list itself, so anything a caller adds or removes changes this
            /// property's choices and the range IsValid accepts.
            /// </summary>
            public List<string> GetStrings()
            {
                return _strings;
            }

            public override bool HasConstraint(out int min, out int max)
            {
                min = -1;
                max = -1;
                return false;
            }
            #endregion
        }

      

        /// <summary>
        /// Pairs a width property and a height property with a list of allowed size pairs.
        /// CurrentSetting is the position in that list, but persistence stores the two pixel
        /// values. ResetCurrentIndex maps a width and height pair back to a position.
        /// </summary>
        private class DimensionsSettingsModelProperty : IAbstractSettingsModelProperty
        {

            #region DimensionsSettingsModelProperty specific

            private ExternalSettingType _externalType;
            private readonly ImageDimensions.WidthHeight[] _dimensions;
            /// <summary>
            /// Both sub-properties are public so SettingsPersistencyHelper can read their keys and
            /// write their _currentValue fields directly. Their two keys are the ones saved for
            /// this property.
            /// </summary>
            public IntegerSettingsModelProperty _widthProp;
            public IntegerSettingsModelProperty _heightProp;
            /// <summary>
            /// This is the selected list position. The CurrentSetting setter and ResetCurrentIndex
            /// keep it in step with the sub-properties, but it is stored separately from the pixel
            /// values.
            /// </summary>
            private int _currentIndex;
            #endregion

            #region Clone

            /// <summary>
            /// Leaves _dimensions and both sub-properties null. Members that read them need an
            /// instance built by one of the other two constructors.
            /// </summary>
            public DimensionsSettingsModelProperty() { }

            public DimensionsSettingsModelProperty(DimensionsSettingsModelProperty rhs)
            {
                _externalType = rhs._externalType;
                // Builds a new array and fills it with WidthHeight objects made by that type's
                // copy constructor, so the clone does not share the source's array object.
                _dimensions = new ImageDimensions.WidthHeight[rhs._dimensions.Length];
                for (int i = 0; i < rhs._dimensions.Length; i++)
                {
                    _dimensions[i] = new ImageDimensions.WidthHeight(rhs._dimensions[i]);
                }
                // The sub-properties are cloned too, so changing the width or height of the copy
                // leaves the source unchanged.
                _widthProp = new IntegerSettingsModelProperty(rhs._widthProp);
                _heightProp = new IntegerSettingsModelProperty(rhs._heightProp);
                // The source's index is copied as it is rather than recomputed from the pixel
                // values.
                _currentIndex = rhs._currentIndex;
            }

            public IAbstractSettingsModelProperty Clone()
            {
                return new DimensionsSettingsModelProperty(this);
            }
            #endregion

            /// <summary>
            /// Picks the first entry whose width and height both match. If none matches, the
            /// previous index stays, so it can disagree with the stored width and height.
            /// </summary>
            public void ResetCurrentIndex()
            {
                for (int i = 0; i < _dimensions.Length; i++)
                {
                    // Example: take a list holding 1024x768 at position 0 and 1600x1200 at
                    // position 1. Width 1600 with height 1200 gives index 1. Width 1600 with
                    // height 768 matches nothing, so the loop falls through.
                    if (_dimensions[i].width == _widthProp.CurrentSetting && _dimensions[i].height == _heightProp.CurrentSetting)
                    {
                        _currentIndex = i;
                        return;
                    }
                }
            }

            public DimensionsSettingsModelProperty(ExternalSettingType externalType, InternalSettingType widthType, InternalSettingType heightType, string widthKey, 
                                                   string heightKey, ImageDimensions.WidthHeight[] dims, int defaultWidth, int defaultHeight)
            {
                _dimensions = dims;
                _externalType = externalType;
                // Both sub-properties get -1 bounds, so neither reports a range. The choice is
                // limited by the list instead.
                _widthProp = new IntegerSettingsModelProperty(widthType, _externalType, widthKey, -1, -1, defaultWidth);
                _heightProp = new IntegerSettingsModelProperty(heightType, _externalType, heightKey, -1, -1, defaultHeight);
                // This must run after both sub-properties and the array are assigned, because it
                // reads all three. If nothing matches, the index keeps its initial value of 0.
                ResetCurrentIndex();
            }

            public ExternalSettingType GetExternalSettingType()
            {
                return _externalType;
            }
            /// <summary>
            /// True only when both pixel values equal their defaults. The list position is not
            /// consulted.
            /// </summary>
            public bool IsDefaultValue()
            {
                return _heightProp.IsDefaultValue() && _widthProp.IsDefaultValue();
            }
            /// <summary>
            /// The index into _dimensions. Setting it copies that entry's width and height into the
            /// sub-properties. An index outside the array throws IndexOutOfRangeException.
            /// </summary>
            public int CurrentSetting
            {
                get
                {
                    return _currentIndex;
                }
                set
                {
                    // The index is stored before the array is read. An out-of-range value
                    // therefore leaves _currentIndex changed even though the exception stops the
                    // width and height update.
                    _currentIndex = value;
                    _widthProp.CurrentSetting = _dimensions[_currentIndex].width;
                    _heightProp.CurrentSetting = _dimensions[_currentIndex].height;
                }
            }

            /// <summary>
            /// Produces one label per allowed size, in list order, so a label's position is the
            /// value that CurrentSetting takes.
            /// </summary>
            public List<string> GetStrings()
            {
                List<string> strs = new List<string>();
                foreach (ImageDimensions.WidthHeight w in _dimensions)
                {
                    strs.Add(w.AsString());
                }
                return strs;
            }

            /// <summary>
            /// Pixel values are reset first, and the index is then derived from them. The reverse
            /// order would leave the index pointing at the old pair.
            /// </summary>
            public void SetToDefaultValue()
            {
                _widthProp.SetToDefaultValue();
                _heightProp.SetToDefaultValue();
                ResetCurrentIndex();
            }


            /// <summary>
            /// No numeric range is reported. Valid choices run from 0 to the label count from
            /// GetStrings minus one.
            /// </summary>
            public bool HasConstraint(out int min, out int max)
            {
                min = -1;
                max = -1;
                return false;
            }
        }


        /// <summary>
        /// An integer setting whose stored number is a pixel count, width times height, taken from
        /// a size list. Its own CurrentSetting converts between that count and a list position.
        /// </summary>
        private class JPEGDimensionsSettingsModelProperty : IntegerSettingsModelProperty
        {

            /// <summary>
            /// The size list that the stored pixel count is matched against.
            /// </summary>
            private ImageDimensions.WidthHeight[] _dims;

            public JPEGDimensionsSettingsModelProperty(InternalSettingType type, ExternalSettingType externalType, string regKey, ImageDimensions.WidthHeight[] dims, int defaultValue)
                    : base(type, externalType, regKey, -1, -1, defaultValue)
            {
                _dims = dims;
            }
            #region AbstractSettingsSingleKeyModelProperty methods

            public JPEGDimensionsSettingsModelProperty(JPEGDimensionsSettingsModelProperty rhs)
                : base(rhs)
            {
                // Builds a new array of WidthHeight copies for the clone, the same way the
                // dimensions property does.
                _dims = new ImageDimensions.WidthHeight[rhs._dims.Length];
                for (int i = 0; i < rhs._dims.Length; i++)
                {
                    _dims[i] = new ImageDimensions.WidthHeight(rhs._dims[i]);
                }

            }

            public override IAbstractSettingsModelProperty Clone()
            {
                return new JPEGDimensionsSettingsModelProperty(this);
            }
            #endregion

            /// <summary>
            /// This hides the base CurrentSetting; it does not override it. Access through the base
            /// type returns the stored pixel count, while this type returns a list index. The
            /// getter returns -1 when no entry's area equals the stored value. For example,
            /// 1600x1200 gives an area of 1920000.
            /// </summary>
            public new int CurrentSetting
            {
                get
                {
                    // A stored 786432 with a 1024x768 entry in the list returns that entry's
                    // position, because 1024 times 768 is 786432. When two sizes have the same
                    // area, the first one in the list wins.
                    for (int i = 0; i < _dims.Length; i++)
                    {
                        if (_dims[i].width * _dims[i].height == _currentValue)
                        {
                            return i;
                        }
                    }
                    return -1;
                }
                set
                {
                    // Writes the area of the chosen entry. An index outside the list throws
                    // IndexOutOfRangeException before anything is stored.
                    _currentValue = _dims[value].width * _dims[value].height;
                }
            }

            /// <summary>
            /// Position i in this label list is the value that this type's CurrentSetting uses.
            /// </summary>
            public List<string> GetStrings()
            {
                List<string> strs = new List<string>();
                foreach (ImageDimensions.WidthHeight w in _dims)
                {
                    strs.Add(w.AsString());
                }
                return strs;
            }

        }

        #endregion

        /// <summary>
        /// Returns the first property whose external type matches. It returns default(T), which is
        /// null for the class types used here, when no property matches. A match of the wrong
        /// runtime type throws InvalidCastException.
        /// </summary>
        private T GetSettingsModelProperty<T>(ExternalSettingType type)
        {
            // A linear scan over the live list, run once for every typed property read or write.
            foreach (IAbstractSettingsModelProperty prop in _settingsModelProperties)
            {
                ExternalSettingType curr = prop.GetExternalSettingType();
                if (curr.Equals(type))
                {
                    try
                    {
                        // The cast checks the runtime type. Casting to
                        // AbstractSettingsSingleKeyModelProperty<bool> succeeds for a
                        // BooleanSettingsModelProperty but throws for an integer one.
                        return (T)prop;
                    }
                    catch (Exception)
                    {
                        // The bare throw rethrows the same exception with its original stack, so
                        // callers see the cast failure unchanged.
                        throw;
                    }

                }
            }
            return default(T);
        }
        #endregion

        #region SettingsPersistency

        /// <summary>
        /// Static conversion between property lists and string key/value pairs. Save and load must
        /// agree on each key and on what its value means (a pixel value, a pixel count, a number or
        /// a bool).
        /// </summary>
        private class SettingsPersistencyHelper
        {
            /// <summary>
            /// Rebuilds a property list from a persisted profile. It starts from a fresh list
            /// holding defaults, so keys missing from the profile keep their default values. Keys
            /// that match no property are ignored. It returns false on a null key or value, or when
            /// any value fails to convert.
            /// </summary>
            public static bool GetSettings(SettingsPersistencyProfile persistProf, SettingsModel model, out List<IAbstractSettingsModelProperty> newProps)
            {

                //first generate some brand new properties and initialize them with the default values
                model.GeneratePropertiesList(out newProps);

                try
                {
                    // Every pair is tested against every property, so the cost is pairs times
                    // properties. If the same key appears twice, the later value wins.
                    foreach (KeyValuePair<string, string> current in persistProf.SettingsProps)
                    {
                        if (current.Key == null || current.Value == null)
                        {
                            return false;
                        }
                        else
                        {
                            // The loop has no break after a match and keeps testing the remaining
                            // properties. The keys built by GeneratePropertiesList are all
                            // distinct, so at most one property takes each value.
                            foreach (
                                IAbstractSettingsModelProperty prop in newProps)
                            {
                                // The exact-type tests matter here.
                                // JPEGDimensionsSettingsModelProperty derives from
                                // IntegerSettingsModelProperty, so an "is" test would send it down
                                // the integer branch.
                                Type t = prop.GetType();
                                if (t == typeof(IntegerSettingsModelProperty))
                                {
                                    IntegerSettingsModelProperty sp = (IntegerSettingsModelProperty)prop;
                                    if (current.Key == sp._regKey)
                                    {
                                        // This goes through CurrentSetting, which has no range
                                        // check, so a saved quality outside 1 to 9 loads as it is.
                                        // Non-numeric or too-large text makes Convert.ToInt32
                                        // throw, and the whole call then returns false.
                                        sp.CurrentSetting = Convert.ToInt32(current.Value);
                                    }
                                }
                                else if (t == typeof(DimensionsSettingsModelProperty))
                                {
                                    DimensionsSettingsModelProperty dp = (DimensionsSettingsModelProperty)prop;
                                    // Width and height are written straight to _currentValue, with
                                    // no range check. The index is then re-derived from the pair.
                                    // It only moves once both values together match an entry in
                                    // the dimensions list.
                                    if (ExternalSettingType.ImgOptPowerPointSize == dp.GetExternalSettingType())
                                    {
                                        // These key literals must match the width and height keys
                                        // given in GeneratePropertiesList exactly, or the value is
                                        // skipped and the default stays.
                                        if (current.Key == "Screen height PowerPoint")
                                        {
                                            // Writing _currentValue directly avoids the dimensions
                                            // CurrentSetting setter, which expects a list index,
                                            // not a pixel value.
                                            dp._heightProp._currentValue = Convert.ToInt32(current.Value);
                                            dp.ResetCurrentIndex();
                                        }
                                        else if (current.Key == "Screen width PowerPoint")
                                        {
                                            dp._widthProp._currentValue = Convert.ToInt32(current.Value);
                                            dp.ResetCurrentIndex();
                                        }
                                    }
                                    if (ExternalSettingType.ImgOptWordSize == dp.GetExternalSettingType())
                                    {
                                        if (current.Key == "Screen height Word")
                                        {
                                            dp._heightProp._currentValue = Convert.ToInt32(current.Value);
                                            dp.ResetCurrentIndex();
                                        }
                                        else if (current.Key == "Screen width Word")
                                        {
                                            dp._widthProp._currentValue = Convert.ToInt32(current.Value);
                                            dp.ResetCurrentIndex();
                                        }
                                    }
                                    // The "else if" chain starts at this Excel test. As a result,
                                    // the PowerPoint and Word checks above are evaluated on their
                                    // own, independently of the PDF and JPEG branches below.
                                    if (ExternalSettingType.ImgOptExcelSize == dp.GetExternalSettingType())
                                    {
                                        if (current.Key == "Screen height Excel")
                                        {
                                            dp._heightProp._currentValue = Convert.ToInt32(current.Value);
                                            dp.ResetCurrentIndex();
                                        }
                                        else if (current.Key == "Screen width Excel")
                                        {
                                            dp._widthProp._currentValue = Convert.ToInt32(current.Value);
                                            dp.ResetCurrentIndex();
                                        }
                                    }
                                    else if (ExternalSettingType.ImgOptPDFSize == dp.GetExternalSettingType())
                                    {
                                        if (current.Key == "Screen height PDF")
                                        {
                                            dp._heightProp._currentValue = Convert.ToInt32(current.Value);
                                            dp.ResetCurrentIndex();
                                        }
                                        else if (current.Key == "Screen width PDF")
                                        {
                                            dp._widthProp._currentValue = Convert.ToInt32(current.Value);
                                            dp.ResetCurrentIndex();
                                        }
                                    }
                                    else if (ExternalSettingType.ImgOptJPEGSize == dp.GetExternalSettingType())
                                    {
                                        if (current.Key == "Screen height JPEG")
                                        {
                                            dp._heightProp._currentValue = Convert.ToInt32(current.Value);
                                            dp.ResetCurrentIndex();
                                        }
                                        else if (current.Key == "Screen width JPEG")
                                        {
                                            dp._widthProp._currentValue = Convert.ToInt32(current.Value);
                                            dp.ResetCurrentIndex();
                                        }
                                    }
                                }
                                else if (t == typeof(JPEGDimensionsSettingsModelProperty))
                                {
                                    JPEGDimensionsSettingsModelProperty jdp = (JPEGDimensionsSettingsModelProperty)prop;
                                    if (current.Key == jdp._regKey)
                                    {
                                        // This stores the raw pixel count (width × height), not a
                                        // list index. It matches what GetPersistencySettings
                                        // writes for this type.
                                        jdp._currentValue = Convert.ToInt32(current.Value);
                                    }
                                }
                                else if (t == typeof(BooleanSettingsModelProperty))
                                {
                                    BooleanSettingsModelProperty bp = (BooleanSettingsModelProperty)prop;
                                    if (current.Key == bp._regKey)
                                    {
                                        // Convert.ToBoolean accepts "True" or "False" in any
                                        // casing, which matches bool.ToString output on save. Any
                                        // other text throws, and the catch then turns that into a
                                        // false return.
                                        bp.CurrentSetting = Convert.ToBoolean(current.Value);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Conversion errors such as FormatException or OverflowException end up here.
                    // newProps then holds a partly filled list, and RestoreFromPersistency does
                    // not use it on a false return.
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Flattens properties into registry-style key/value pairs. A dimensions property emits
            /// two entries, width then height, under its sub-property keys, and not its list index.
            /// </summary>
            public static List<KeyValuePair<string, string>> GetPersistencySettings(List<IAbstractSettingsModelProperty> settings)
            {
                // Output follows the order of the property list. A dimensions property adds two
                // pairs, so there are more pairs than properties.
                List<KeyValuePair<string, string>> kvs = new List<KeyValuePair<string, string>>();
                foreach (IAbstractSettingsModelProperty prop in settings)
                {
                    Type t = prop.GetType();
                    // Exact type tests are used here as well, so the JPEG dimensions subclass is
                    // not written through the integer branch.
                    if (t == typeof(IntegerSettingsModelProperty))
                    {
                        IntegerSettingsModelProperty sp = (IntegerSettingsModelProperty)prop;
                        // int.ToString uses the current culture. Convert.ToInt32 on load uses the
                        // current culture too, so save and load agree on the same machine.
                        kvs.Add(new KeyValuePair<string, string>(sp._regKey, sp._currentValue.ToString()));

                    }
                    else if (t == typeof(DimensionsSettingsModelProperty))
                    {
                        DimensionsSettingsModelProperty dp = (DimensionsSettingsModelProperty)prop;
                        kvs.Add(new KeyValuePair<string, string>(dp._widthProp._regKey, dp._widthProp._currentValue.ToString()));
                        kvs.Add(new KeyValuePair<string, string>(dp._heightProp._regKey, dp._heightProp._currentValue.ToString()));

                    }
                    else if (t == typeof(JPEGDimensionsSettingsModelProperty))
                    {
                        JPEGDimensionsSettingsModelProperty jdp = (JPEGDimensionsSettingsModelProperty)prop;
                        kvs.Add(new KeyValuePair<string, string>(jdp._regKey, jdp._currentValue.ToString()));

                    }
                    else if (t == typeof(BooleanSettingsModelProperty))
                    {
                        BooleanSettingsModelProperty bp = (BooleanSettingsModelProperty)prop;
                        // bool.ToString gives True or False, which Convert.ToBoolean reads back on
                        // load. A property type matched by none of these tests, such as
                        // StringSettingsModelProperty, adds no pair.
                        kvs.Add(new KeyValuePair<string, string>(bp._regKey, bp._currentValue.ToString()));
                    }
                }

                return kvs;
            }
        }
        #endregion

        /// <summary>
        /// Set to false in the constructor. No member of this class assigns it later, so
        /// EnableAdvancedSettings reports false.
        /// </summary>
        private bool _enableAdvancedSettings;
        /// <summary>
        /// Holds the live values that every public setting property reads and writes. Restoring a
        /// profile replaces this list rather than editing it, so references taken earlier keep
        /// pointing at the old list.
        /// </summary>
        private List<IAbstractSettingsModelProperty> _settingsModelProperties;
        public delegate void SettingsProfilesChangedHandler();
        /// <summary>
        /// The event carries no arguments, so a handler must query ProfileNames or GetProfiles
        /// itself to see what changed.
        /// </summary>
        public event SettingsProfilesChangedHandler SettingsProfilesChanged;
        /// <summary>
        /// The name and ID of the selected profile. UpdateOrAddProfile uses its ID to decide
        /// between updating a stored profile and adding a new one.
        /// </summary>
        private ProfileNameIdPair _currentProfileNameIdPair;
        /// <summary>
        /// Starts null and is only held and returned for callers through
        /// PreviousSelProfileNameIdPair.
        /// </summary>
        private ProfileNameIdPair _previousSelSettings;

        public SettingsModel()
        {
            _enableAdvancedSettings = false;
            // GeneratePropertiesList also sets the current pair to the null pair, and the next
            // line then replaces that with an empty name and a null ID. The order of these two
            // lines decides which pair a new model starts with.
            GeneratePropertiesList(out _settingsModelProperties);
            _currentProfileNameIdPair = new ProfileNameIdPair("", null);
        }


        /// <summary>
        /// Builds the full property list with default values. The order here sets the order of the
        /// saved key/value pairs. GetSettingsModelProperty returns the first match, so each
        /// external type must appear only once.
        /// </summary>
        public void GeneratePropertiesList(out List<IAbstractSettingsModelProperty> props)
        {

            // A new list is built on every call, so the live list and each loaded profile get
            // separate property objects.
            props = new List<IAbstractSettingsModelProperty>();

            // Each line fixes a persistence key and a default value. If a key string changes,
            // values saved under the old key match no property on load and quietly fall back to
            // the default.
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptPowerPointResize, ExternalSettingType.ImgOptPowerPointResize, "Enable resizing PowerPoint", true));
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptWordResize, ExternalSettingType.ImgOptWordResize, "Enable resizing Word", true));
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptExcelResize, ExternalSettingType.ImgOptExcelResize, "Enable resizing Excel", true));
           
            ImageDimensions.WidthHeight[] msoDimensions = ImageDimensions.ImageDimensionsList;
            // 1600x1200 is the default. ResetCurrentIndex only selects it if ImageDimensionsList
            // holds that pair; otherwise the index stays at 0.
            props.Add(new DimensionsSettingsModelProperty(ExternalSettingType.ImgOptPowerPointSize, InternalSettingType.ImgOptPowerPointWidth, InternalSettingType.ImgOptPowerPointHeight, "Screen width PowerPoint",
                                                          "Screen height PowerPoint", msoDimensions, 1600, 1200));
            props.Add(new DimensionsSettingsModelProperty(ExternalSettingType.ImgOptWordSize, InternalSettingType.ImgOptWordWidth, InternalSettingType.ImgOptWordHeight, "Screen width Word", "Screen height Word", msoDimensions, 1600, 1200));
            props.Add(new DimensionsSettingsModelProperty(ExternalSettingType.ImgOptExcelSize, InternalSettingType.ImgOptExcelWidth, InternalSettingType.ImgOptExcelHeight, "Screen width Excel", "Screen height Excel", msoDimensions, 1600, 1200));

            // JPEG quality is limited to 1..9, defaulting to 7 (8 for standalone JPEG). The limits
            // are only reported through HasConstraint and IsValid; the setter does not enforce
            // them.
            props.Add(new IntegerSettingsModelProperty(InternalSettingType.ImgOptPowerPointJPEGQuality, ExternalSettingType.ImgOptPowerPointJPEGQuality, "JPEG quality PowerPoint", 1, 9, 7));
            props.Add(new IntegerSettingsModelProperty(InternalSettingType.ImgOptWordJPEGQuality, ExternalSettingType.ImgOptWordJPEGQuality, "JPEG quality Word", 1, 9, 7));
            props.Add(new IntegerSettingsModelProperty(InternalSettingType.ImgOptExcelJPEGQuality, ExternalSettingType.ImgOptExcelJPEGQuality, "JPEG quality Excel", 1, 9, 7));

            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptPowerPointAllowQuant, ExternalSettingType.ImgOptPowerPointAllowQuant, "Enable quantization PowerPoint", true));
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptWordAllowQuant, ExternalSettingType.ImgOptWordAllowQuant, "Enable quantization Word", true));
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptExcelAllowQuant, ExternalSettingType.ImgOptExcelAllowQuant, "Enable quantization Excel", true));

            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptPowerPointAllowJPEG, ExternalSettingType.ImgOptPowerPointAllowJPEG, "Enable JPEG conversion PowerPoint", true));
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptWordAllowJPEG, ExternalSettingType.ImgOptWordAllowJPEG, "Enable JPEG conversion Word", true));
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptExcelAllowJPEG, ExternalSettingType.ImgOptExcelAllowJPEG, "Enable JPEG conversion Excel", true));
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptPDFAllowJPEG, ExternalSettingType.ImgOptPDFAllowJPEG, "Enable JPEG conversion PDF", true));

            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptPDFResize, ExternalSettingType.ImgOptPDFResize, "Enable resizing PDF", true));
            ImageDimensions.WidthHeight[] pdfAndJpegDimensions = ImageDimensions.ImageDimensionsList;
            props.Add(new DimensionsSettingsModelProperty(ExternalSettingType.ImgOptPDFSize, InternalSettingType.ImgOptPDFWidth, InternalSettingType.ImgOptPDFHeight, "Screen width PDF",
                                                          "Screen height PDF", pdfAndJpegDimensions, 1600, 1200));
            props.Add(new IntegerSettingsModelProperty(InternalSettingType.ImgOptPDFJPEGQuality, ExternalSettingType.ImgOptPDFJPEGQuality, "JPEG quality PDF", 1, 9, 7));
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptPDFSubsetFonts, ExternalSettingType.ImgOptPDFSubsetFonts, "Subset embedded fonts PDF", true));

            // Unlike the other resize flags, JPEG resizing starts off. IsEnabled therefore reports
            // ImgOptJPEGSize as disabled until this flag is set.
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptJPEGResize, ExternalSettingType.ImgOptJPEGResize, "Enable resizing JPEG", false));
            props.Add(new DimensionsSettingsModelProperty(ExternalSettingType.ImgOptJPEGSize, InternalSettingType.ImgOptJPEGWidth, InternalSettingType.ImgOptJPEGHeight, "Screen width JPEG",
                                                          "Screen height JPEG", pdfAndJpegDimensions, 1600, 1200));
            props.Add(new IntegerSettingsModelProperty(InternalSettingType.ImgOptJPEGJPEGQuality, ExternalSettingType.ImgOptJPEGJPEGQuality, "JPEG Quality JPEG", 1, 9, 8));

            props.Add(new BooleanSettingsModelProperty(InternalSettingType.ImgOptPowerPointIncludeSlideMasters, ExternalSettingType.ImgOptPowerPointIncludeSlideMasters,"Include slide masters PowerPoint", true));

            props.Add(new BooleanSettingsModelProperty(InternalSettingType.HidContPowerPointDiscardCropped, ExternalSettingType.HidContPowerPointDiscardCropped, "Enable cropping PowerPoint", true));
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.HidContWordDiscardCropped, ExternalSettingType.HidContWordDiscardCropped, "Enable cropping Word", true));
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.HidContExcelDiscardCropped, ExternalSettingType.HidContExcelDiscardCropped, "Enable cropping Excel", true));

            props.Add(new BooleanSettingsModelProperty(InternalSettingType.HidContPowerPointFlattenEmbedded, ExternalSettingType.HidContPowerPointFlattenEmbedded, "Flatten mode PowerPoint", true));
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.HidContWordFlattenEmbedded, ExternalSettingType.HidContWordFlattenEmbedded, "Flatten mode Word", true));
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.HidContExcelFlattenEmbedded, ExternalSettingType.HidContExcelFlattenEmbedded, "Flatten mode Excel", true));

            props.Add(new BooleanSettingsModelProperty(InternalSettingType.HidContPDFDeletePrivateData, ExternalSettingType.HidContPDFDeletePrivateData, "Delete private data", true));
            // EXIF removal starts off. It is the only hidden-content flag in this list with a
            // false default.
            props.Add(new BooleanSettingsModelProperty(InternalSettingType.HidContJPEGRemoveEXIF, ExternalSettingType.HidContJPEGRemoveEXIF, "JPEG remove EXIF data", false));

            props.Add(new BooleanSettingsModelProperty(InternalSettingType.HidContWordRemove2007Compatibility, ExternalSettingType.HidContWordRemove2007Compatibility, "Remove 2007 compatibility Word", true));

            props.Add(new BooleanSettingsModelProperty(InternalSettingType.HidContExcelCleanExcessCellFormatting, ExternalSettingType.HidContExcelCleanExcessCellFormatting, "Clean excess cell formatting Excel", true));

            // This resets the current profile for every caller, including the persistence load
            // path. Loading profiles therefore clears the selected profile.
            _currentProfileNameIdPair = ProfileNameIdPair.NullProfileNameIdPair();
        }

        #region ISettingsValuesMutable/Immutable implementation

        #region properties and implementations of ISettingsValuesImmutable / ISettingsValuesMutable

        public bool EnableAdvancedSettings { get { return _enableAdvancedSettings; } }
        /// <summary>
        /// Builds new pairs on every call, in the order of _settingsProfiles. Editing a returned
        /// pair does not change the stored profile's own pair.
        /// </summary>
        public List<ProfileNameIdPair> ProfileNames
        {
            get
            {
                List<ProfileNameIdPair> list = new List<ProfileNameIdPair>();
                foreach (SettingsProfile pr in _settingsProfiles)
                {
                    list.Add(new ProfileNameIdPair(pr.NameAndId.Name, pr.NameAndId.ID));
                }
                return list;
            }
        }
        
        /// <summary>
        /// The setter stores the given pair as it is, without checking it against the stored
        /// profiles.
        /// </summary>
        public ProfileNameIdPair CurrentProfileNameIdPair 
        { 
            get
            {
                return _currentProfileNameIdPair;
            }
            set
            {
                _currentProfileNameIdPair = value;
            }
        }

        public ProfileNameIdPair PreviousSelProfileNameIdPair
        {
            get
            {
                return _previousSelSettings;
            }
            set
            {
                _previousSelSettings = value;
            }
        }
        
        /// <summary>
        /// The text comes from resources, so it follows the resource lookup culture.
        /// RestoreProfileValues and IsUniqueName compare names against this same text.
        /// </summary>
        public string DefaultProfileString
        {
            get
            {
                return SharedCS.Properties.Resources.SettingsDefaultProfileString;
            }
        }

        public string NewProfileString
        {
            get
            {
                return SharedCS.Properties.Resources.SettingsNewProfileString;
            }
        }

        /// <summary>
        /// The ID is null, matching the pair that RestoreProfileValues sets when the default name
        /// is passed.
        /// </summary>
        public ProfileNameIdPair DefaultProfileNameId
        {
            get
            {
                return new ProfileNameIdPair(DefaultProfileString, null);
            }
        }

        public ProfilesType ProfileType { get { return ProfilesType.Settings; } }

        /// <summary>
        /// Typed read through the single-key base class. Dimension properties are not of this type,
        /// so they go through GetDimensionProperty instead. An existing property of a mismatched T
        /// throws rather than returning defaultValue.
        /// </summary>
        private T GetProperty<T>(ExternalSettingType settingType, T defaultValue)
        {
            T value = defaultValue;
            AbstractSettingsSingleKeyModelProperty<T> prop = GetSettingsModelProperty<AbstractSettingsSingleKeyModelProperty<T>>(settingType);
            if (prop != null)
            {
                value = prop.CurrentSetting;
            }
            return value;
        }

        /// <summary>
        /// Does nothing when no property has this type. A property of a different T makes the
        /// lookup throw InvalidCastException.
        /// </summary>
        private void SetProperty<T>(ExternalSettingType settingType, T value)
        {
            AbstractSettingsSingleKeyModelProperty<T> prop = GetSettingsModelProperty<AbstractSettingsSingleKeyModelProperty<T>>(settingType);
            if (prop != null)
            {
                prop.CurrentSetting = value;
            }
        }

        /// <summary>
        /// Returns the index into the dimensions list, not a pixel value. The fallback 0 therefore
        /// means the first list entry.
        /// </summary>
        private int GetDimensionProperty(ExternalSettingType settingType, int defaultValue)
        {
            int value = defaultValue;
            DimensionsSettingsModelProperty prop = GetSettingsModelProperty<DimensionsSettingsModelProperty>(settingType);
            if (prop != null)
            {
                value = prop.CurrentSetting;
            }
            return value;
        }

        /// <summary>
        /// The value is a list index. DimensionsSettingsModelProperty.CurrentSetting copies that
        /// entry's width and height, and an index outside the list throws.
        /// </summary>
        private void SetDimensionProperty(ExternalSettingType settingType, int value)
        {
            DimensionsSettingsModelProperty prop = GetSettingsModelProperty<DimensionsSettingsModelProperty>(settingType);
            if (prop != null)
            {
                prop.CurrentSetting = value;
            }
        }

        #region accessing individual external setting types

        #region boolean types
        /// <summary>
        /// Each of these wrappers falls back to false only when no property has its type. The list
        /// from GeneratePropertiesList contains every type these wrappers use.
        /// </summary>
        public bool ImgOptPowerPointResize
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptPowerPointResize, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptPowerPointResize, value); }
        }
        public bool ImgOptWordResize
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptWordResize, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptWordResize, value); }
        }
        public bool ImgOptExcelResize
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptExcelResize, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptExcelResize, value); }
        }
        #endregion

        #region dimension types

        /// <summary>
        /// Takes and returns a list index, not pixels. The matching labels come from
        /// ImgOptMSOSizeStrings.
        /// </summary>
        public int ImgOptPowerPointSize
        {
            get { return GetDimensionProperty(ExternalSettingType.ImgOptPowerPointSize, 0); }
            set { SetDimensionProperty(ExternalSettingType.ImgOptPowerPointSize, value); }
        }
        public int ImgOptWordSize
        {
            get { return GetDimensionProperty(ExternalSettingType.ImgOptWordSize, 0); }
            set { SetDimensionProperty(ExternalSettingType.ImgOptWordSize, value); }
        }
        public int ImgOptExcelSize
        {
            get { return GetDimensionProperty(ExternalSettingType.ImgOptExcelSize, 0); }
            set { SetDimensionProperty(ExternalSettingType.ImgOptExcelSize, value); }
        }
        /// <summary>
        /// This uses the PDF size property to build the list. It works because every size property
        /// shares ImageDimensionsList, so the strings come out the same.
        /// </summary>
        public List<string> ImgOptMSOSizeStrings { get { return GetStringsForSizes(ExternalSettingType.ImgOptPDFSize); } }
        #endregion

        #region integer types
        /// <summary>
        /// The fallback of 1 is the lower end of the 1 to 9 range and is returned only when the
        /// property is missing.
        /// </summary>
        public int ImgOptPowerPointJPEGQuality
        {
            get { return GetProperty<int>(ExternalSettingType.ImgOptPowerPointJPEGQuality, 1); }
            set { SetProperty<int>(ExternalSettingType.ImgOptPowerPointJPEGQuality, value); }
        }
        public int ImgOptWordJPEGQuality
        {
            get { return GetProperty<int>(ExternalSettingType.ImgOptWordJPEGQuality, 1); }
            set { SetProperty<int>(ExternalSettingType.ImgOptWordJPEGQuality, value); }
        }
        public int ImgOptExcelJPEGQuality
        {
            get { return GetProperty<int>(ExternalSettingType.ImgOptExcelJPEGQuality, 1); }
            set { SetProperty<int>(ExternalSettingType.ImgOptExcelJPEGQuality, value); }
        }
        #endregion

        #region more boolean types
        public bool ImgOptPowerPointAllowQuant
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptPowerPointAllowQuant, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptPowerPointAllowQuant, value); }
        }
        public bool ImgOptWordAllowQuant
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptWordAllowQuant, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptWordAllowQuant, value); }
        }
        public bool ImgOptExcelAllowQuant
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptExcelAllowQuant, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptExcelAllowQuant, value); }
        }

        public bool ImgOptPowerPointAllowJPEG
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptPowerPointAllowJPEG, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptPowerPointAllowJPEG, value); }
        }
        public bool ImgOptWordAllowJPEG
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptWordAllowJPEG, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptWordAllowJPEG, value); }
        }
        public bool ImgOptExcelAllowJPEG
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptExcelAllowJPEG, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptExcelAllowJPEG, value); }
        }
        public bool ImgOptPDFAllowJPEG
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptPDFAllowJPEG, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptPDFAllowJPEG, value); }
        }
        public bool ImgOptPDFResize
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptPDFResize, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptPDFResize, value); }
        }
        #endregion
        #region more dimension types
        public List<string> ImgOptPDFSizeStrings { get { return GetStringsForSizes(ExternalSettingType.ImgOptPDFSize); } }

        public int ImgOptPDFSize
        {
            get { return GetDimensionProperty(ExternalSettingType.ImgOptPDFSize, 0); }
            set { SetDimensionProperty(ExternalSettingType.ImgOptPDFSize, value); }
        }
        #endregion
        #region integer types
        public int ImgOptPDFJPEGQuality
        {
            get { return GetProperty<int>(ExternalSettingType.ImgOptPDFJPEGQuality, 1); }
            set { SetProperty<int>(ExternalSettingType.ImgOptPDFJPEGQuality, value); }
        }
        #endregion
        #region more boolean types
        public bool ImgOptPDFSubsetFonts
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptPDFSubsetFonts, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptPDFSubsetFonts, value); }
        }
        public bool ImgOptJPEGResize
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptJPEGResize, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptJPEGResize, value); }
        }
        #endregion
        #region more dimension types

        public int ImgOptJPEGSize
        {
            get { return GetDimensionProperty(ExternalSettingType.ImgOptJPEGSize, 0); }
            set { SetDimensionProperty(ExternalSettingType.ImgOptJPEGSize, value); }
        }
        #endregion
        #region integer types
        public int ImgOptJPEGJPEGQuality
        {
            get { return GetProperty<int>(ExternalSettingType.ImgOptJPEGJPEGQuality, 1); }
            set { SetProperty<int>(ExternalSettingType.ImgOptJPEGJPEGQuality, value); }
        }
        #endregion
        #region more boolean types

        #region "Discard/Destroy cropped image data
        public bool HidContPowerPointDiscardCropped
        {
            get { return GetProperty<bool>(ExternalSettingType.HidContPowerPointDiscardCropped, false); }
            set { SetProperty<bool>(ExternalSettingType.HidContPowerPointDiscardCropped, value); }
        }
        public bool HidContWordDiscardCropped
        {
            get { return GetProperty<bool>(ExternalSettingType.HidContWordDiscardCropped, false); }
            set { SetProperty<bool>(ExternalSettingType.HidContWordDiscardCropped, value); }
        }
        public bool HidContExcelDiscardCropped
        {
            get { return GetProperty<bool>(ExternalSettingType.HidContExcelDiscardCropped, false); }
            set { SetProperty<bool>(ExternalSettingType.HidContExcelDiscardCropped, value); }
        }
        #endregion
        #region "Flatten" embedded objects
        public bool HidContPowerPointFlattenEmbedded
        {
            get { return GetProperty<bool>(ExternalSettingType.HidContPowerPointFlattenEmbedded, false); }
            set { SetProperty<bool>(ExternalSettingType.HidContPowerPointFlattenEmbedded, value); }
        }
        public bool HidContWordFlattenEmbedded
        {
            get { return GetProperty<bool>(ExternalSettingType.HidContWordFlattenEmbedded, false); }
            set { SetProperty<bool>(ExternalSettingType.HidContWordFlattenEmbedded, value); }
        }
        public bool HidContExcelFlattenEmbedded
        {
            get { return GetProperty<bool>(ExternalSettingType.HidContExcelFlattenEmbedded, false); }
            set { SetProperty<bool>(ExternalSettingType.HidContExcelFlattenEmbedded, value); }
        }
        #endregion
        #region "Delete private data in PDF
        public bool HidContPDFDeletePrivateData
        {
            get { return GetProperty<bool>(ExternalSettingType.HidContPDFDeletePrivateData, false); }
            set { SetProperty<bool>(ExternalSettingType.HidContPDFDeletePrivateData, value); }
        }

        #endregion
        #region "Remove EXIF data in JPEG
        public bool HidContJPEGRemoveEXIF
        {
            get { return GetProperty<bool>(ExternalSettingType.HidContJPEGRemoveEXIF, false); }
            set { SetProperty<bool>(ExternalSettingType.HidContJPEGRemoveEXIF, value); }
        }
        /// <summary>
        /// Fixed at 1000000 pixels, for example 1000x1000. Values assigned to it are discarded.
        /// </summary>
        public int JPEGMinPixelSize
        {
            get
            {
                return 1000000;
            }
            set
            {
            }
        }
        public bool ImgOptPowerPointIncludeSlideMasters
        {
            get { return GetProperty<bool>(ExternalSettingType.ImgOptPowerPointIncludeSlideMasters, false); }
            set { SetProperty<bool>(ExternalSettingType.ImgOptPowerPointIncludeSlideMasters, value); }
        }
        #region Remove 2007 Word compatibility
        public bool HidContWordRemove2007Compatibility
        {
            get { return GetProperty<bool>(ExternalSettingType.HidContWordRemove2007Compatibility, false); }
            set { SetProperty<bool>(ExternalSettingType.HidContWordRemove2007Compatibility, value); }
        }

        #endregion
        #region Clean excess cell formatting in Excel
        public bool HidContExcelCleanExcessCellFormatting
        {
            get { return GetProperty<bool>(ExternalSettingType.HidContExcelCleanExcessCellFormatting, false); }
            set { SetProperty<bool>(ExternalSettingType.HidContExcelCleanExcessCellFormatting, value); }
        }

        #endregion

        #endregion
        #endregion
        #endregion
        #endregion

        #region profile specific methods
        /// <summary>
        /// Stored profiles in the order they were added or loaded. UpdateOrAddProfile does not
        /// check names; IsUniqueName is a separate call.
        /// </summary>
        private List<SettingsProfile> _settingsProfiles = new List<SettingsProfile>();

        /// <summary>
        /// An exact, case-sensitive match that returns the first hit. If two profiles share a name,
        /// only the earlier one can be found by name.
        /// </summary>
        private SettingsProfile GetProfile(string profileName)
        {
            foreach (SettingsProfile profile in _settingsProfiles)
            {
                if (profileName == profile.NameAndId.Name)
                {
                    return profile;
                }
            }
            return null;
        }


        /// <summary>
        /// Calls Clone on each entry, giving a list in the same order whose property objects are
        /// all new.
        /// </summary>
        private List<IAbstractSettingsModelProperty> CloneSettings(List<IAbstractSettingsModelProperty> settings)
        {
            List<IAbstractSettingsModelProperty> copy = new List<IAbstractSettingsModelProperty>();
            foreach (IAbstractSettingsModelProperty p in settings)
            {
                copy.Add(p.Clone());
            }
            return copy;
        }

        /// <summary>
        /// An empty name or the default-profile name loads defaults and returns true. An unknown
        /// name also loads defaults but returns false, and the current pair keeps that name with a
        /// null ID. Profile.Length throws on a null name.
        /// </summary>
        public bool RestoreProfileValues(string profileName)
        {
            // The pair is set before any branch, so the default branch leaves the given name, or
            // an empty name, selected with a null ID.
            _currentProfileNameIdPair = new ProfileNameIdPair(profileName, null);
            if (profileName.Length == 0 || profileName == SharedCS.Properties.Resources.SettingsDefaultProfileString)
            {
                // Resets the existing property objects in place rather than building a new list,
                // so anything holding the live list sees the defaults.
                SetAllValuesToDefaults();
                return true;
            }

            var settingsProfile = GetProfile(profileName);
            if (settingsProfile != null)
            {
                // Keeps the name that was passed, which equals the stored name because GetProfile
                // matches exactly, and adds the stored profile's ID.
                _currentProfileNameIdPair = new ProfileNameIdPair(_currentProfileNameIdPair.Name, settingsProfile.NameAndId.ID);
                // The profile's settings are cloned, so later edits to the live values don't
                // change the stored profile until UpdateOrAddProfile saves them.
                _settingsModelProperties = CloneSettings(settingsProfile.Settings);
                return true;
            }
            else
            {
                // An unknown name also ends in defaults, so the live values never keep the
                // previous profile's settings after a failed restore.
                SetAllValuesToDefaults();
                return false;
            }
        }

        /// <summary>
        /// Finds the profile by the current pair's ID, not by name. With a null current ID it only
        /// matches a stored profile whose ID is also null; otherwise it adds a new profile. That
        /// lets a rename overwrite the selected profile in place.
        /// </summary>
        public void UpdateOrAddProfile(string profileName)
        {
            SettingsProfile sp = null;
            // Stops at the first profile whose ID equals the current one, so that profile is the
            // one overwritten.
            for (int i = 0; i < _settingsProfiles.Count; i++)
            {
                if (_settingsProfiles[i].NameAndId.ID == _currentProfileNameIdPair.ID)
                {
                    sp = _settingsProfiles[i];
                    break;
                }
            }

            if (sp == null)
            {
                // The live list is passed without cloning. Any clone is left to SettingsProfile's
                // constructor, so this call must not be relied on to make one.
                sp = new SettingsProfile(profileName, _settingsModelProperties);
                _settingsProfiles.Add(sp);
            }
            else
            {
                // A copy is stored so that later edits to the live settings don't leak into the
                // saved profile.
                sp.Settings = CloneSettings(_settingsModelProperties);
                // The rename changes the stored pair itself, so ProfileNames shows the new name at
                // once.
                sp.NameAndId.Name = profileName;
            }

            // The ID is taken from sp, which for a new profile is whatever SettingsProfile's
            // constructor gave it. That ID then becomes the current one.
            _currentProfileNameIdPair = new ProfileNameIdPair(profileName, sp.NameAndId.ID);

            // Raising the event is skipped when there are no subscribers; invoking a null delegate
            // would throw NullReferenceException.
            if (SettingsProfilesChanged != null)
            {
                SettingsProfilesChanged();
            }

        }

        /// <summary>
        /// The current profile is left out of the check, so saving it under its own name still
        /// counts as unique. The reserved default and new-profile labels are always rejected.
        /// </summary>
        public bool IsUniqueName(string profileName)
        {
            foreach (SettingsProfile profile in _settingsProfiles)
            {
                // When the current ID is null, every stored profile is compared. Example: with
                // stored profiles A and B where A has the current ID, the name A is unique but the
                // name B is not.
                if (_currentProfileNameIdPair.ID == null || _currentProfileNameIdPair.ID != profile.NameAndId.ID)
                {
                    if (profileName == profile.NameAndId.Name)
                    {
                        return false;
                    }
                }
            }

            // These reserved labels are checked after the loop with an exact match against the
            // resource text.
            if (profileName == this.DefaultProfileString || profileName == this.NewProfileString)
            {
                return false;
            }
            return true;
        }


        #endregion

        #region methods of ISettingsValuesImmutable
        /// <summary>
        /// Size settings follow their matching Resize flag. Every other type, including the
        /// hidden-content ones, is always enabled.
        /// </summary>
        public bool IsEnabled(ExternalSettingType type)
        {
            bool enabled = true;
            // Each size case copies its Resize flag. If that flag's property were missing, the
            // size would stay enabled.
            switch (type)
            {
                case ExternalSettingType.ImgOptPowerPointSize:
                    BooleanSettingsModelProperty powerPointResizeProp = GetSettingsModelProperty<BooleanSettingsModelProperty>(ExternalSettingType.ImgOptPowerPointResize);
                    if (powerPointResizeProp != null)
                    {
                        enabled = powerPointResizeProp.CurrentSetting;
                    }
                    break;

                case ExternalSettingType.ImgOptWordSize:
                    BooleanSettingsModelProperty wordResizeProp = GetSettingsModelProperty<BooleanSettingsModelProperty>(ExternalSettingType.ImgOptWordResize);
                    if (wordResizeProp != null)
                    {
                        enabled = wordResizeProp.CurrentSetting;
                    }
                    break;


                case ExternalSettingType.ImgOptExcelSize:
                    BooleanSettingsModelProperty excelResizeProp = GetSettingsModelProperty<BooleanSettingsModelProperty>(ExternalSettingType.ImgOptExcelResize);
                    if (excelResizeProp != null)
                    {
                        enabled = excelResizeProp.CurrentSetting;
                    }
                    break;

                case ExternalSettingType.ImgOptPDFSize:
                    BooleanSettingsModelProperty pdfResizeProp = GetSettingsModelProperty<BooleanSettingsModelProperty>(ExternalSettingType.ImgOptPDFResize);
                    if (pdfResizeProp != null)
                    {
                        enabled = pdfResizeProp.CurrentSetting;
                    }
                    break;

                case ExternalSettingType.ImgOptJPEGSize:
                    BooleanSettingsModelProperty jpegResizeProp = GetSettingsModelProperty<BooleanSettingsModelProperty>(ExternalSettingType.ImgOptJPEGResize);
                    if (jpegResizeProp != null)
                    {
                        enabled = jpegResizeProp.CurrentSetting;
                    }
                    break;
                case ExternalSettingType.HidContPowerPointDiscardCropped:
                case ExternalSettingType.HidContWordDiscardCropped:
                case ExternalSettingType.HidContExcelDiscardCropped:
                case ExternalSettingType.HidContPowerPointFlattenEmbedded:
                case ExternalSettingType.HidContWordFlattenEmbedded:
                case ExternalSettingType.HidContExcelFlattenEmbedded:
                case ExternalSettingType.HidContPDFDeletePrivateData:
                case ExternalSettingType.HidContJPEGRemoveEXIF:
                    enabled = true;
                    break;

                default:
                    enabled = true;
                    break;
            }
            return enabled;
        }

        /// <summary>
        /// Returns an empty list when no dimensions property has this type, so callers get no
        /// entries rather than null.
        /// </summary>
        private List<string> GetStringsForSizes(ExternalSettingType type)
        {
            DimensionsSettingsModelProperty prop = GetSettingsModelProperty<DimensionsSettingsModelProperty>(type);
            if (prop != null)
            {
                return prop.GetStrings();
            }
            else
            {
                return new List<string>();
            }
        }

        #endregion

        #region methods of ISettingsValuesMutable

        /// <summary>
        /// Resets each property object in the live list in place. The current profile pair is left
        /// as it is.
        /// </summary>
        public void SetAllValuesToDefaults()
        {
            foreach (IAbstractSettingsModelProperty prop in _settingsModelProperties)
            {
                prop.SetToDefaultValue();
            }

        }

        /// <summary>
        /// The first property with this external type decides. An unknown type reports no
        /// constraint, with min and max both -1.
        /// </summary>
        public bool HasConstraint(ExternalSettingType type, out int min, out int max)
        {
            min = -1; max = -1;

            foreach (IAbstractSettingsModelProperty prop in _settingsModelProperties)
            {
                if (type == prop.GetExternalSettingType())
                {
                    // For a dimensions type this returns false with bounds of -1, because the
                    // choice is a list index.
                    return prop.HasConstraint(out min, out max);
                }
            }

            return false;
        }

        /// <summary>
        /// Copies the references into a new read-only list. The profile objects are the stored
        /// ones, so changes made through them reach the model.
        /// </summary>
        public ReadOnlyCollection<IBaseProfile> GetProfiles()
        {
            List<IBaseProfile> profs = new List<IBaseProfile>();
            foreach (SettingsProfile prof in _settingsProfiles)
            {
                profs.Add(prof);
            }

            return profs.AsReadOnly();
        }

        /// <summary>
        /// This model has no extra built-in profiles: the name lookup returns an empty string and
        /// the check below returns false, in line with the empty ExtraBuiltInProfiles.
        /// </summary>
        public string GetExtraBuiltInProfileName(UniqueProfileID profileId)
        {
            return string.Empty;
        }

        public bool IsExtraBuiltInProfile(string strId)
        {
            return false;
        }

        /// <summary>
        /// Returns the same resource text as DefaultProfileString.
        /// </summary>
        public string GetDefaultName()
        {
            return SharedCS.Properties.Resources.SettingsDefaultProfileString;
        }

        #endregion

        #region ISettings
        /// <summary>
        /// ID.ToString throws if a profile's ID is null.
        /// </summary>
        public PersistProfiles<SettingsPersistencyProfile> GetSettingsProfilesForPersistency()
        {
            List<SettingsPersistencyProfile> persistProfiles = new List<SettingsPersistencyProfile>();
            foreach (SettingsProfile sp in _settingsProfiles)
            {
                // Each profile becomes its name, its ID as text and its flattened pairs, in the
                // order of _settingsProfiles. RemoveProfile later matches on that same ID text.
                SettingsPersistencyProfile persistProf = new SettingsPersistencyProfile
                    (
                        sp.NameAndId.Name, 
                        sp.NameAndId.ID.ToString(),
                        SettingsPersistencyHelper.GetPersistencySettings(sp.Settings)
                    );

                persistProfiles.Add(persistProf);
            }

            return new PersistProfiles<SettingsPersistencyProfile>(persistProfiles);
        }

        /// <summary>
        /// Existing profiles are cleared before the load. One bad profile throws, and leaves the
        /// profiles read before it already in place.
        /// </summary>
        public void RestoreFromPersistency(List<SettingsPersistencyProfile> persistProfs)
        {
            // Clearing first means a failed load leaves fewer profiles than there were before the
            // call.
            _settingsProfiles.Clear();
            foreach (SettingsPersistencyProfile spp in persistProfs)
            {
                List<IAbstractSettingsModelProperty> props;
                if (SettingsPersistencyHelper.GetSettings(spp, this, out props))
                {
                    // Each profile gets the property list that GetSettings built for it, not the
                    // live list.
                    _settingsProfiles.Add(new SettingsProfile(spp, props));
                }
                else
                {
                    // All failures share one generic message. The underlying conversion exception
                    // was already swallowed inside GetSettings.
                    throw new Exception("A settings profile could not be restored using data from the back end as an error occurred when loading it.");
                }
            }
        }

        /// <summary>
        /// Matches by the ID's text form. An unknown ID removes nothing and raises no event, and
        /// removal never changes the current pair or the live values.
        /// </summary>
        public void RemoveProfile(string uniqueProfileId)
        {
            foreach (SettingsProfile profile in _settingsProfiles)
            {
                // Removal stops at the first match and breaks right away. Going on would change
                // the list during enumeration and throw. A null ID would throw on ToString.
                if (uniqueProfileId == profile.NameAndId.ID.ToString())
                {
                    _settingsProfiles.Remove(profile);
                    if (SettingsProfilesChanged != null)
                    {
                        SettingsProfilesChanged();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Returns a new empty collection on each call.
        /// </summary>
        public ReadOnlyCollection<ProfileNameIdPair> ExtraBuiltInProfiles
        {
            get
            {
                return new List<ProfileNameIdPair>().AsReadOnly();
            }
        }

        #endregion

        #endregion

    }
}
