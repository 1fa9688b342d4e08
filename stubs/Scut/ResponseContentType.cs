// Stand-in for the Scut client SDK's ResponseContentType: how the server at the current URL answers.
public enum ResponseContentType
{
    Stream,
    Json
}
