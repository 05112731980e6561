using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Reflection;
using System.Resources;

using Microsoft.VisualBasic;   // For Culture and version.

namespace Valmeria.AlsaRa
{
    /// <summary>
    /// This class represents an exception specific to a AlsaRa for .NET
    /// </summary>
    /// <remarks>
    /// The AlsaRaException class for the .NET environment captures error information specific to execution of 
    /// a function and throws the error up the calling hierarchy.  
    /// 
    /// Use this with the try/catch clauses used in the AlsaRa for .NET samples distrubuted with AlsaRa Desktop.
    /// </remarks>
    [SuppressMessage( "Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors" )]
    
    [System.Serializable()]
    public class AlsaRaException : System.Exception
    {
       //  AlsaRa Application Description Attributes.
       private string _appVersion = "0.0";
       private string _appCulture = "Unknown";
       private string _machineName = System.Environment.MachineName;
       private string _osVersion = System.Environment.OSVersion.ToString();
       
       //  AlsaRa Error Reporting Data.
       private DateTime _errorDate;
       private DateTime _errorTime;
       private bool _bInnerException;

       // Application Version/Culture flag, no version/culture could be found.
       private bool _bCulture;
       private bool _bVersion;
       private Nullable<NXErr> _nxErr;

       // Exception handler.
       private String _stackTrace;

       #region Constructors

       /// <summary>
       /// Default constructor for NXPL exception.
       /// </summary>
       public AlsaRaException()
          :
          base()
       { 
          // Reset also stamps the error date and time and tries to read version and culture, so
          // every constructor that calls it records when the exception object was built, not when
          // it is thrown.
          Reset();
       }

       /// <summary>
       /// Creates a new AlsaRaException with a explicit error string.
       /// </summary>
       /// <param name="message">Exception description.</param>
       public AlsaRaException(string message)
          :
             base(message)
          {
             Reset();
          }

       /// <summary>
       /// Creates a new AlsaRaException with a explicit error string and a collected inner exception.
       /// </summary>
       /// <param name="message">Exception description.</param>
       /// <param name="innerException">
       /// Exception collected from a nested try/catch block, 
       /// reference inner exception message to decipher deepr error.
       /// </param>
       public AlsaRaException(string message, System.SystemException innerException)
          :
          base(message, innerException)
          {
             Reset();
             // Set after Reset, so the attribute lookup inside Reset has already read this
             // exception's own TargetSite, which is still null before the throw; version and
             // culture are read again lazily by the properties.
             _bInnerException = true;
          }

       /// <summary>
       /// Creates a new AlsaRaException object from the given serialization object and
       /// streaming context.
       /// </summary>
       /// <param name="info">The serialization information: attributes for the type within the AlsaRa assembly (Determines what to serialize)</param>
       /// <param name="context">The information about the serialization context for the type (Determines where to serialize)</param>
       public AlsaRaException(System.Runtime.Serialization.SerializationInfo info,
                                    System.Runtime.Serialization.StreamingContext context)
       : 
          base(info, context)
       { 
          // The keys read here must match the names written in GetObjectData exactly; renaming one
          // on either side makes deserialization throw.
          _appCulture = info.GetString("ApplicationCulture");
          _appVersion = info.GetString("ApplicationVersion");
          _bCulture   = info.GetBoolean("ApplicationCultureFlag");
          _bVersion = info.GetBoolean("ApplicationVersionFlag");
          _machineName = info.GetString("MachineName");
          _osVersion   = info.GetString("OSVersion");
          _nxErr = (Nullable<NXErr>)info.GetValue("NXError", typeof(object));
          _bInnerException = info.GetBoolean("InnerExceptionFlag");
          // The stack trace text is not restored here, so after a round trip StackTrace falls
          // back to the base trace.
          _errorDate  = info.GetDateTime("ErrorDate");
          _errorTime  = info.GetDateTime("ErrorTime");
       }

       /// <summary>
       /// Create a AlsaRaException based on a NXErr return code.
       /// </summary>
       /// <param name="nxErr">The value of the NXErr enumeration to use to create the exception.</param>
       public AlsaRaException(NXErr nxErr)
          :
          base(FormatMessage(String.Empty, nxErr))
       {
          Reset();
          _nxErr = nxErr;
       }

       /// <summary>
       /// Create a AlsaRaException based on a NXErr return code.
       /// </summary>
       /// <param name="nxErr">The value of the NXErr enumeration to use to create the exception.</param>
       /// <param name="innerException">
       /// A System.SystemException representing the inner exception collected from the calling function.
       /// </param>
       public AlsaRaException(NXErr nxErr, System.SystemException innerException)
          :
          base(FormatMessage(String.Empty, nxErr), innerException)
       {
          Reset();
          _nxErr = nxErr;
          _bInnerException = true;
       }

       /// <summary>
       /// Create a AlsaRaException with a custom message and based on a NXErr return code.
       /// </summary>
       /// <param name="nxErr">The value of the NXErr enumeration to use to create the exception.</param>
       /// <param name="message">A System.String representing the custom information to add to the exception output.</param>
       public AlsaRaException(NXErr nxErr, String message)
          :
          base(FormatMessage(message, nxErr))
       {
          Reset();
          _nxErr = nxErr;
       }

       /// <summary>
       /// Create a AlsaRaException with a custom message and based on a NXErr return code, 
       /// contains an inner SystemException to gather SystemException data.
       /// </summary>
       /// <param name="nxErr">The value of the NXErr enumeration to use to create the exception.</param>
       /// <param name="message">A System.String representing the custom information to add to the exception output.</param>
       /// <param name="innerException">A System.SystemException object representing the inner exception returned from the system.</param>
       public AlsaRaException(NXErr nxErr, String message, System.SystemException innerException)
          :
          base(FormatMessage(message, nxErr), innerException)
         {
          Reset();
          _nxErr = nxErr;
          _bInnerException = true;
         }

        #endregion

        #region Public Properties

        /// <summary>
        /// The owning Assembly Culture returned from inspection of the exception source.
        /// </summary>
       public string ApplicationCulture
       {
          // Version and culture are resolved lazily, because TargetSite is only filled in once the
          // exception has been thrown; at construction time the lookup usually finds nothing.
          get
          {
             if (!_bCulture)
             {
                GetApplicationAttributes();
             }
             return _appCulture;
          }
       }

       /// <summary>
       /// The owning Assembly Version returned from inspection of the exception source.
       /// </summary>
       public string ApplicationVersion
       {
          get
          {
             if (!_bVersion)
             {
                GetApplicationAttributes();
             }
             return _appVersion;
          }
       }

       /// <summary>
       /// The date the exception occured
       /// </summary>
       public string ErrorDate
       {
          get 
          { 
             // Fixed ISO style date text, independent of the current culture.
             return _errorDate.ToString("yyyy-MM-dd");  
          }
       }

       /// <summary>
       /// The time the exception occurred.
       /// </summary>
       public string ErrorTime
       {
          get 
          { 
             // Formatted with the current culture's long time pattern.
             return _errorTime.ToLongTimeString(); 
          }
       }

       /// <summary>
       /// Returns the localmachine name.
       /// </summary>
       public string MachineName
       {
          get 
          {
             return _machineName;
          }
       }

       /// <summary>
       /// Return the name of the failed method.
       /// </summary>
       public string Method
       {
          get 
          {
             // TargetSite is null until the exception has been thrown, so reading this on an
             // exception that was never thrown raises a NullReferenceException.
             return base.TargetSite.Name;
          }
       }

       /// <summary>
       /// The OS version at the time the exception occured.
       /// </summary>
       public string OSVersion
       {
          get
          {
             return _osVersion;
          }
       }

       /// <summary>
       /// Returns the InnerException details.
       /// </summary>
        public string AppInnerException
        {
            get
            {
                if (_bInnerException)
                {
                    // Relies on the constructors that set the flag always passing an inner
                    // exception; a null inner exception passed to them makes this throw.
                    return base.InnerException.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// When an inner exception was supplied, the inner exception's trace is reported instead of
        /// this one, so callers see where the system failure began.
        /// </summary>
        public override string StackTrace
        {
            get
            {
                if (!_bInnerException)
                {
                    // The result is cached in a field so that GetObjectData can write it; the
                    // field stays null until this getter has run once.
                    _stackTrace = base.StackTrace;
                }
                else if ( InnerException != null)
                {
                    _stackTrace = InnerException.StackTrace;
                }
                else
                {
                    _stackTrace = string.Empty;
                }

                return _stackTrace;
            }
        }
        /// <summary>
        /// Returns the NXErr enumerator that reported the exception.
        /// </summary>
        public Nullable<NXErr> NXError
        {
          get
          {
              // Returns a copy of the stored code, or null for exceptions built from a plain
              // message.
              return ( !_nxErr.HasValue ) ? null : new Nullable<NXErr>( _nxErr.Value );
          }
        }

        #endregion

        #region Helpers / Overrides

       /// <summary>
       ///  Fill the Serialization information object with private variables from the class.
       /// </summary>
       /// <param name="info"> The SerializationInfo class that contains the serialization object data.</param>
       /// <param name="context">The StreamingContext class of the calling class, used to determine location to serialize to.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
                                            System.Runtime.Serialization.StreamingContext context)
        {
            // The base call must run first so the standard exception fields are written before the
            // extra keys are added.
            base.GetObjectData(info, context);

            info.AddValue("ApplicationCulture", _appCulture);
            info.AddValue("ApplicationVersion", _appVersion);
            info.AddValue("ApplicationCultureFlag", _bCulture);
            info.AddValue("ApplicationVersionFlag", _bVersion);
            info.AddValue("MachineName", _machineName);
            info.AddValue("OSVersion", _osVersion);
            info.AddValue("ErrorDate", _errorDate);
            info.AddValue("ErrorTime", _errorTime);
            info.AddValue("NXError", _nxErr, typeof(object));
            info.AddValue("InnerExceptionFlag", _bInnerException);
            // Written but never read back by the serialization constructor.
            info.AddValue("StackTrace", _stackTrace);

        }

       /// <summary>
       /// Pull the version number from the outer exception string.
       /// </summary>
       /// <param name="str">The partial string of version information extracted from the outer exception or inner exception.</param>
       private string GetAppVersion(string str)
       {
          var strVersion = string.Empty;

          // Only the "Version=" fragment; a type name that contains "Version" has no '=' to split at.
          if (str.IndexOf("Version=", 0) >= 0)
          {
              strVersion = Strings.Split(str, "=", -1, CompareMethod.Text)[1];
              if (strVersion.IndexOf(",") >= 0)
              {
                  strVersion = strVersion.Substring(0, strVersion.IndexOf(","));
              }
          }

          return strVersion;
       }

       /// <summary>
       /// Pull the culture number from the outer exception string.
       /// </summary>
       /// <param name="str">The partial string of version information extracted from the outer or inner exception.</param>
       private string GetAppCulture(string str)
       {
          var strCulture = string.Empty;

          // Same parsing as GetAppVersion; for "Culture=neutral," the result is "neutral".
          if (str.IndexOf("Culture=", 0) >= 0)
          {
              strCulture = Strings.Split(str, "=", -1, CompareMethod.Text)[1];
              if (strCulture.IndexOf(",") >= 0)
              {
                  strCulture = strCulture.Substring(0, strCulture.IndexOf(","));
              }
              // Sets the flag as a side effect even before the caller checks the value;
              // GetVersionCulture then sets it again.
              _bCulture = true;
          }

          return strCulture;
       }

       /// <summary>
       /// Reflection on the outer or inner exception to aquire version information on the owning assembly.
       /// </summary>
       private void GetApplicationAttributes()
       {
          // Attributes come from the assembly of the type that threw: this exception's own target
          // site, or the inner exception's when one was supplied.
          if (!_bInnerException)
          {
             if (TargetSite != null &&
                 TargetSite.ReflectedType != null &&
                 TargetSite.ReflectedType.AssemblyQualifiedName != null )
             {
                GetVersionCulture(TargetSite.ReflectedType.AssemblyQualifiedName);
             }
          }
          else
          {
             if (InnerException != null && 
                 InnerException.TargetSite != null &&
                 InnerException.TargetSite.ReflectedType != null &&
                 InnerException.TargetSite.ReflectedType.AssemblyQualifiedName != null)
             {
                  GetVersionCulture(InnerException.TargetSite.ReflectedType.AssemblyQualifiedName);
             }
          }
       }

       /// <summary>
       /// Assign string values to variables for version and culture.
       /// </summary>
       /// <param name="sAssemblyQualifiedName">AssemblyQualifiedName value contained in exceptions reporting to the 
       ///     outer exception error stream.</param>
       private void GetVersionCulture(string sAssemblyQualifiedName)
       {
          string[] result;

          result = Strings.Split(sAssemblyQualifiedName, " ", -1, CompareMethod.Text);

          foreach (string strData in result)
          {
              // Once found, a value is kept; tokens without a match reset it to "Unknown" only
              // while it has not yet been found.
              if (!_bVersion)
              {
                  if (GetAppVersion(strData) != string.Empty)
                  {
                     _appVersion = GetAppVersion(strData);
                      _bVersion = true;
                  }
                  else
                  {
                      _appVersion = "Unknown";
                      _bVersion = false;
                  }
              }
              if (!_bCulture)
              {
                  if (GetAppCulture(strData) != string.Empty)
                  {
                     _appCulture = GetAppCulture(strData);
                      _bCulture = true;
                  }
                  else
                  {
                      _appCulture = "Unknown";
                      _bCulture = false;
                  }
              }

              // Stop as soon as both values are known, so later tokens cannot overwrite them.
              if ( _bVersion && _bCulture )
              {
                  break;
              }
          }
       }

       /// <summary>
       /// Reset all the properties for safety.
       /// </summary>
       private void Reset()
       {
          _appVersion = "0.0";
          _appCulture = "Unknown";
          _machineName = System.Environment.MachineName;
          _osVersion = System.Environment.OSVersion.ToString();
          _bVersion = false;
          _bCulture = false;

          // Cleared so the StackTrace getter recomputes it rather than returning a stale value.
          _stackTrace = null;

          // Stamped once here, so the lazy version and culture lookups keep the recorded time.
          _errorDate = System.DateTime.Now;
          // Microsoft.VisualBasic TimeOfDay carries only the clock time, on a fixed placeholder
          // date.
          _errorTime = DateAndTime.TimeOfDay;

          // Must stay last, after the flags are cleared, or earlier results would block a fresh
          // lookup.
          GetApplicationAttributes();
       }
       /// <summary>
       /// Format a friendly message based on a NXErr return code.
       /// </summary>
       /// <param name="message">Optional message to attach to the exception, default is null.</param>
       /// <param name="nxErr">Return code from NXErrHelper.</param>
       /// <returns>The message String</returns>
       private static string FormatMessage(string message, NXErr nxErr)
       {
           // The code comes first even though it is argument 1; for a code named nxerrOk and an
           // empty message the text is "Error Code: nxerrOk.  ".
           return string.Format("Error Code: {1}.  {0}", message, nxErr);
       }
       #endregion
    }
}
