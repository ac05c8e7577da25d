namespace Dalvevan
{
    /// <summary>
    /// The session reply; LitJson fills the fields by their JSON keys.
    /// </summary>
    class SessionObj
    {
        public string session_id;
        public int supported_orientation_type;
        public bool testing_flg;
    }
}
