/*
 * Requests sign-in status and reads the total number of sign-in days and the time of the last
 * sign-in into actionResult.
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
    public class Action1033 : GameAction
    {
        ActionResult actionResult;
        public Action1033()
            : base(1033)
        {
        }
        protected override void SendParameter(NetWriter writer, ActionParam actionParam)
        {
          
        }
        protected override void DecodePackage(NetReader reader)
        {
            actionResult = new ActionResult();

            actionResult["TotalSignDay"] = reader.getInt();
            // This is the number of seconds since the last sign-in; values above 2147483648 are
            // capped.
            double time = reader.getDouble();
            if (time > 2147483648d)
            {
                time = 2147483648d;
            }

            // The seconds are subtracted from the current time: for example, 86400 gives exactly
            // one day before now. A negative value is not capped and gives a later time.
            actionResult["LastSignInTime"] = DateTime.Now.AddSeconds(-time);
        }
        public override ActionResult GetResponseData()
        {
            return actionResult;
        }
    }
}
