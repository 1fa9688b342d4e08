// Stand-in for the Scut client SDK's ResponseBody: a JSON reply (account server).
public class ResponseBody
{
    public int StateCode { get; set; }
    public string StateDescription { get; set; }
    public object Data { get; set; }
}
