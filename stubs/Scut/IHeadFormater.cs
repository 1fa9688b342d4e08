// Stand-in for the Scut client SDK's IHeadFormater: parses reply heads (the game's
// DefaultHeadFormater implements it).
public interface IHeadFormater
{
    bool TryParse(string data, NetworkType type, out PackageHead head, out object body);

    bool TryParse(byte[] data, out PackageHead head, out byte[] bodyBytes);

    byte[] BuildHearbeatPackage();
}
