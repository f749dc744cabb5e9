/*
 * Swipe control help that uses HelpGroup's fade-in, hold and fade-out unchanged.
 */
using UnityEngine;

public class SwipeHelpGroup : HelpGroup
{
}
