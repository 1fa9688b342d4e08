// Stand-in for the Spine runtime's Skeleton, Slot, Skin and attachments: the art is blank, so the
// skeleton is its colour, flip, skin name and named slots, each holding an attachment.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        public float r = 1f, g = 1f, b = 1f, a = 1f;
        public bool flipX;
        public string skinName;
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        public float A
        {
            get { return a; }
            set { a = value; }
        }

        public bool FlipX
        {
            get { return flipX; }
            set { flipX = value; }
        }

        // Every slot name exists on the blank skeleton.
        public Slot FindSlot(string slotName)
        {
            Slot slot;
            if (!slots.TryGetValue(slotName, out slot))
            {
                slot = new Slot(slotName);
                slots[slotName] = slot;
            }
            return slot;
        }

        public void SetSkin(string skinName)
        {
            this.skinName = skinName;
        }
    }

    public class Slot
    {
        public readonly string name;
        public Attachment Attachment;

        public Slot(string name)
        {
            this.name = name;
        }

        // Back to the setup pose: the setup attachment, which blank art does not have.
        public void SetToSetupPose()
        {
            Attachment = null;
        }
    }

    public class Skin
    {
    }

    public abstract class Attachment
    {
        public string Name;
    }

    public class RegionAttachment : Attachment
    {
    }
}
