/*
 * Subclass of XingHuoMissile1 that adds only an empty public constructor.
 */
using UnityEngine;

public class ChongQunMissile:XingHuoMissile1
{

    public ChongQunMissile () {}

}
