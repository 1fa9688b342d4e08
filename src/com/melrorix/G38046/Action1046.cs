/*
 * Reads fishing status into actionResult: the free fishing count, the time when diamond fishing
 * becomes available, and the gold fishing cost.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using P31.Net;
using DG.Tweening;
using ProtoBuf;
using P31RestKit;

namespace com.melrorix.G38046
{
    public class Action1046 : GameAction
    {
        ActionResult actionResult;
        public Action1046()
            : base(1046)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
        }
        protected override void DecodePackage(NetReader reader)
        {
            actionResult = new ActionResult();
            actionResult["FreeFishingCount"] = reader.getInt();
            // This is the number of seconds until diamond fishing, capped at 2147483648.
            double time = reader.getDouble();
            if (time > 2147483648d)
            {
                time = 2147483648d;
            }
            // The seconds are added to the current time, so 300 gives five minutes ahead.
            actionResult["DiamondFishingTime"] = DateTime.Now.AddSeconds(time);
            // The cost comes last in the reply, after the time value.
            actionResult["GoldFishingCost"] = reader.getInt();
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
