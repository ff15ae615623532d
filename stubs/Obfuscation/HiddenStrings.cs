// Stand-in for the two hidden-string readers of the shipped build. They return the key as text:
// nothing is decoded, and what rests on a hidden string stays as it falls.
namespace dcX0B36BwBKaqNrZBJ
{
    public static class M18SFxoHtpedhJjMK9
    {
        public static string O5RhFwsPCb(int key) { return key.ToString(); }
    }
}

public static class ObfuscateDefine
{
    public static string decode(int key) { return key.ToString(); }
}
