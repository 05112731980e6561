/*
 * Identifies a profile either by a Guid or by free text that overrides it. When override text is
 * set, ToString and GetHashCode use it. Equals compares the texts only when both sides have one
 * and otherwise compares the Guids. The copy constructor takes both values, so a copy equals its
 * source.
 */
using System;

namespace SharedCS.Settings
{
    public class UniqueProfileID
    {
        private Guid _unique;
        private String _overrideGUIDFreeText;

        public UniqueProfileID()
        {
            // A fresh random Guid makes each default-built id distinct in practice.
            _unique = Guid.NewGuid();
            _overrideGUIDFreeText = null;
        }

        /// <summary>
        /// Throws if idText is null or not in Guid format.
        /// </summary>
        public UniqueProfileID(string idText)
        {
            _unique = new Guid(idText);
            _overrideGUIDFreeText = null;
        }

        /// <summary>
        /// With useOverride, the free text idText becomes the identity and the random Guid is kept only
        /// as a fallback for comparison.
        /// </summary>
        public UniqueProfileID(string idText, bool useOverride)
        {
            if (useOverride)
            {
                _overrideGUIDFreeText = idText;
                _unique = Guid.NewGuid();
            }
            else
            {
                _unique = new Guid(idText);
                _overrideGUIDFreeText = null;
            }
        }

        public UniqueProfileID(UniqueProfileID other)
        {
            _unique = other._unique;
            _overrideGUIDFreeText = other._overrideGUIDFreeText;
        }

        public override bool Equals(object obj)
        {
            // The exact runtime type must match, so an instance of a subclass never equals an
            // instance of this class.
            if ((obj == null) || !GetType().Equals(obj.GetType()))
            {
                return false;
            }
            else
            {
                try
                {
                    UniqueProfileID other = (UniqueProfileID)obj;
                    if (other != null)
                    {
                        // If only one side has override text, the Guids decide, and that side's
                        // Guid is random, so such a pair is normally unequal.
                        if (other._overrideGUIDFreeText != null && _overrideGUIDFreeText != null)
                            return other._overrideGUIDFreeText.Equals(_overrideGUIDFreeText);
                        else
                            return other._unique.Equals(_unique);
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                return base.Equals(obj);
            }
        }

        public override int GetHashCode()
        {
            // Hashes the text when present, else the Guid, making the same choice as ToString.
            if (_overrideGUIDFreeText != null)
                return _overrideGUIDFreeText.GetHashCode();
            else
                return _unique.GetHashCode();
        }

        public override string ToString()
        {
            // Returns the override text verbatim, else the Guid in its default hyphenated
            // 8-4-4-4-12 hex form.
            if (_overrideGUIDFreeText != null)
                return _overrideGUIDFreeText;
            else
                return _unique.ToString();
        }
    }
}
