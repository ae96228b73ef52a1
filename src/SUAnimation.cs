/*
 * Empty class with only a parameterless constructor; it carries no state or behavior.
 */
using UnityEngine;

public class SUAnimation {

    public SUAnimation()
    {
    }
}
