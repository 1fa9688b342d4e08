// Stand-in for the Scut client SDK's PackageHead: the head of one reply.
public class PackageHead
{
    public int StatusCode { get; set; }
    public int MsgId { get; set; }
    public string Description { get; set; }
    public int ActionId { get; set; }
    public string StrTime { get; set; }
}
