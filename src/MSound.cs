public class MSound {
    // The game's sound level, which 3D sounds scale their volume by.
    public static float volume = 1f;
}
