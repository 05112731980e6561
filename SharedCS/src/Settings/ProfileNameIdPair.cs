namespace SharedCS.Settings {
    //  This class holds a profile, name of the profile and a unique id.  It should be removed and used in place of the name
    //  so that the name may be changed seamlessly.
    public class ProfileNameIdPair {
        public UniqueProfileID ID    { get { return _id; } }
        public string          Name  { get { return _name; } set { _name = value; } }

        private string            _name;
        private UniqueProfileID   _id;

        /// <summary>
        /// The null profile has an empty name and a null ID. It is equal to any other instance with
        /// the same empty name and null ID.
        /// </summary>
        public static ProfileNameIdPair NullProfileNameIdPair() { return new ProfileNameIdPair(); }

        protected ProfileNameIdPair() {
             _name = string.Empty;
             _id   = null;
        }

        public ProfileNameIdPair( string name ) {
            _name = name;
            _id = new UniqueProfileID();
        }

        public ProfileNameIdPair( string name, UniqueProfileID id ) {
            _name = name;
            _id = id;
        }

        public override string ToString() { return _name; }

        /// <summary>
        /// Checks only the name. The ID may be null and the profile still counts as valid.
        /// </summary>
        public bool IsValidProfile() {
            return ( null != _name && 0 < _name.Length );
        }

        public bool IsDefaultOrNoProfile() {
            // True only for an empty name together with a null ID. An empty name with a real ID is
            // not default.
            return Equals( NullProfileNameIdPair() );
        }

        public override bool Equals( object obj ) {
            // If parameter is null or not the same type, return false.
            if( null == obj  ||  GetType() != obj.GetType() ) {
                return false;
            }

            // Cast to this type
            ProfileNameIdPair comp = (ProfileNameIdPair) obj;

            // If the ids and names are equal, return true
            return ( ReferenceEquals( _id, comp._id ) || ( null != _id && _id.Equals( comp._id) ) )  &&  _name.Equals( comp._name );
        }

        // Pass the id if we have one, o.w. pass the name
        public override int GetHashCode() {
            string passed = Name;
            // Hashing by the ID when present keeps the hash stable across renames. Equals also
            // compares names, but equal objects still hash alike.
            if( null != ID ) { passed = ID.ToString(); }

            return passed.GetHashCode();
        }
    }
}
