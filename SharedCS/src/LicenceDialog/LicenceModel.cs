using System;
using System.IO;
using System.Reflection;

namespace SharedCS.LicenceDialog
{
    class LicenceModel : Model.ILicence
    {
        #region Class Props

        ILicenceProvider _iLicenceProvider;
        SharedCS.Configuration.IConfigWrapper _iConfigWrapper;
        /// <summary>
        /// Config key that records agreement. Only its presence is checked, not the stored value.
        /// </summary>
        string _keyName = "EvaluationAgreed";
        #endregion

        #region Class Methods

        public LicenceModel(ILicenceProvider iLicenceProvider, SharedCS.Configuration.IConfigWrapper iConfigWrapper)
        {
            this._iLicenceProvider = iLicenceProvider;
            this._iConfigWrapper = iConfigWrapper;
            return; 
        }
        #endregion

        #region ILicence

        public string LicenceRTFText
        {
            get
            {
                try
                {
                    string fileName = _iLicenceProvider.LicencePath;
                    // CodeBase is a file URI; the Uri turns it into a local path, so the licence
                    // is looked up next to the executing assembly.
                    Uri uri = new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                    string licencePath = System.IO.Path.GetDirectoryName(uri.LocalPath) + "\\" + fileName;
                    // Throws if the licence file for the current language is missing; the
                    // exception is passed up to the presenter.
                    string rtfText = System.IO.File.ReadAllText(licencePath);
                    return rtfText;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public void OnFirstRunLicenceAgreed(bool agreed)
        {
            //If this is the first time agreeing to the licence, exit if not agreed.
            if( !agreed ) {
                // Application.Exit only posts the shutdown, so code after the caller's return
                // still runs.
                System.Windows.Forms.Application.Exit();
                return;
            }
            // With no config wrapper the agreement is not saved, and the prompt appears again on
            // the next run.
            if (_iConfigWrapper != null)
                _iConfigWrapper.WriteValue(_keyName, "true");
            return;
        }

        public bool FirstRunLicenceAgreed
        {
            get
            {
                string readValue = "";

                //If the licence hasn't been set to agreed, exit
                if( this._iConfigWrapper != null && this._iConfigWrapper.ReadValue(_keyName, out readValue)) {
                    return true;
                }
                return false;
            }
        }

        public string LicenceWindowTitle
        {
            get
            {
                return this._iLicenceProvider.DialogTitle;
            }
        }


        #endregion

    }
}
