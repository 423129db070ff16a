namespace NorviVel.Patches {
    /// <summary>
    /// Default values mean not angry and not trapped, which is the state of a duck seen for the
    /// first time.
    /// </summary>
    public class EnemyDuckData {
        public bool angry = false;
        public int trapped = 0;
    }

    public class EnemyTickData {
        public bool bite = false;
    }
}
