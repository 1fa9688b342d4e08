// Stand-in for the Scut client SDK's NetworkType: the transport a reply came over.
public enum NetworkType
{
    Socket,
    Http
}
