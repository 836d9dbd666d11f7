// Stand-in for SevenZip.CoderPropID (LZMA SDK): the type src names; src names none of its members.
namespace SevenZip
{
    public enum CoderPropID
    {
    }
}
