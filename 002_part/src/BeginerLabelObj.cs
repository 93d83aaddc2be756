/*
 * Declares a GeneralObj subclass that adds no members of its own.
 */
using UnityEngine;
using GameDataWithPlay;
using ENUM;
using Spine;
public class BeginerLabelObj : GeneralObj
{

}
