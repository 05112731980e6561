/*
 * Presenter for a dialog that accepts a list of folder paths at once.
 * OnShowDialogAndAddMultipleLocations opens the view with OK disabled, and
 * OnMultipleEntriesValueChanged re-enables OK once the view holds any non-blank entry.
 * OnAcceptPaths cleans each entered line, runs it through the model's CheckPath, drops paths
 * flagged as reparse points or not in valid UNC form, and passes the survivors to the model in one
 * AddMultipleIncludePaths call. Paths rejected here are dropped without any message to the user.
 */
using System;
using System.Collections.Generic;

using SharedCS.Locations.View;
using SharedCS.Locations.Model;

namespace SharedCS.Locations.Presenter
{
    //*************************************************************************
    // Presenter for the AddMultipleLocationsView.
    //*************************************************************************
    public class AddMultipleLocations
    {
        #region Constructor.

        /// <summary>
        /// The three collaborators are stored as is; no null checks are made.
        /// </summary>
        public AddMultipleLocations(IAddMultipleLocations iAddMultLocView, Model.ILocations iLocModel, IResourceAccessor iResourcesAccessor)
        {
            _iAddMultLocView = iAddMultLocView;
            _iLocModel = iLocModel;
            _iResourcesAccessor = iResourcesAccessor;
        }

        #endregion

        #region Public methods.

        //------------------------------------------------------------
        // Shows the view with the OK button disabled.
        //------------------------------------------------------------
        public void OnShowDialogAndAddMultipleLocations()
        {
            // OK starts disabled because the entry list is empty until the user types.
            _iAddMultLocView.OKEnabled = false;
            _iAddMultLocView.ShowView();
        }

        //------------------------------------------------------------
        // Process any seleted paths.
        //------------------------------------------------------------
        public void OnAcceptPaths(string[] paths)
        {
            // An empty array skips the model entirely, so AddMultipleIncludePaths is not called
            // with an empty list.
            if (paths.Length != 0)
            {
                List<string> addPaths = new List<string>();
                // Only trailing newline characters are removed; leading text and other whitespace
                // are left untouched.
                char[] trimEnds = new char[] { '\n', '\r' };
                foreach (string path in paths)
                {
                    // For example "C:\\Data\r\n" becomes "C:\\Data".
                    string pathString = path.TrimEnd(trimEnds);

                    // Remove surrounding quotes if exists
                    if (pathString.Length > 1 && pathString.StartsWith("\"") && pathString.EndsWith("\""))
                    {
                        // The Length > 1 guard keeps a lone quote character, which both starts and
                        // ends with a quote, from reaching Substring(1, -1); "\"C:\\Data\""
                        // becomes C:\\Data.
                        pathString = pathString.Substring(1, pathString.Length - 2);
                    }


                    string msg = string.Empty;

                    // First - see if it looks like a valid path.
                    pathString = _iLocModel.CheckPath(pathString, out msg, _iResourcesAccessor);

                    // Only the reparse-point warning rejects a path here; any other CheckPath
                    // message still lets the path go on to the UNC test.
                    if (_iResourcesAccessor.ReparsePointSelectedWarning != msg)
                    {
                        // The tested value is the string returned by CheckPath, not the raw entry.
                        if (BasicPathUtils.IsValidUNCPath(pathString))
                        {
                            addPaths.Add(pathString);
                        }
                    }
                }

                // Adds the accepted paths to the model.
                _iLocModel.AddMultipleIncludePaths(addPaths);
            }
        }

        //------------------------------------------------------------
        // Allow/Disallow OK button pressing.
        //------------------------------------------------------------
        public void OnMultipleEntriesValueChanged()
        {
            // OK stays disabled only for no entries or a single blank one; two blank entries, for
            // example, still enable it.
            string[] folders = _iAddMultLocView.GetFolders();
            if (folders.Length == 0 || (folders.Length == 1 && string.IsNullOrEmpty(folders[0])))
                _iAddMultLocView.OKEnabled = false;
            else
                _iAddMultLocView.OKEnabled = true;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// The null initializers are replaced by the constructor, which is the only place these
        /// readonly fields are set.
        /// </summary>
        private readonly IAddMultipleLocations _iAddMultLocView = null;
        private readonly Model.ILocations _iLocModel = null;
        private readonly IResourceAccessor _iResourcesAccessor = null;

        #endregion
    }
}
