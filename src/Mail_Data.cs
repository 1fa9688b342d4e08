/*
 * Plain data holder for one mail: text fields, an attachment string, a timestamp, the sender and a
 * reward flag.
 */
using System;

public class Mail_Data : Object
{
    public int id;
    public string title;
    public string content;
    public string attach;
    public DateTime time;
    public string sender;
    public bool isReward;

    public Mail_Data()
    {
    }
}
