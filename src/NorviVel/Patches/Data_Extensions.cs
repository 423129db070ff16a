namespace NorviVel.Patches {
    /// <summary>
    /// Default values mean not angry, not trapped and not stunned, which is the state of a duck
    /// seen for the first time.
    /// </summary>
    public class EnemyDuckData {
        public bool angry = false;
        public int trapped = 0;
        // The stun timer of the last stunned frame, and whether this stun's line was sent.
        public float stunTimer = 0;
        public bool stunLine = false;
    }

    public class EnemyTickData {
        public bool bite = false;
    }
}
