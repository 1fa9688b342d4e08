/*
 * Deals out 0 to Count-1 in random order without repeats, like drawing from a bag. Each RandomOne
 * removes one remaining value, and OnEnd fires when the last is drawn. The next call refills the
 * bag, since Revert appends without clearing.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomOneNoRepeat
{
    public int  Count;
    public List<int> list = new List<int>();
    public delegate void EndHandler();
    public EndHandler OnEnd;
    public RandomOneNoRepeat(int Count)
    {
        this.Count = Count;
        list = new List<int>();
        Revert();
    }
    public RandomOneNoRepeat(int Count,EndHandler OnEnd)
    {
        this.Count = Count;
        this.OnEnd = OnEnd;
        list = new List<int>();
        Revert();
    }
    public void Revert()
    {
        for (int i = 0; i < Count; i++)
            list.Add(i);
    }
    public int RandomOne()
    {
        // A Count of 0 returns 0 without touching the list.
        if (Count == 0)
            return 0;
        if(list.Count==0)
            Revert();
        int index = Random.Range(0,list.Count);
        int ret = list[index];
        list.RemoveAt(index);
        if (list.Count == 0&&OnEnd!=null)
        {
            OnEnd();
        }
        return ret;
    }
    public int RandomOne(EndHandler OnEnd)
    {
        this.OnEnd = OnEnd;
        return RandomOne();
    }
}
