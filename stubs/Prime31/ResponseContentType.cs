// Stand-in for the one Prime31 name src/ writes fully qualified (Hero_information_manager.cs):
// Prime31.ResponseContentType.Stream, handed to NetWriter.SetUrl, so it is the Scut client's value.
namespace Prime31
{
    public static class ResponseContentType
    {
        public static readonly global::ResponseContentType Stream = global::ResponseContentType.Stream;
    }
}
