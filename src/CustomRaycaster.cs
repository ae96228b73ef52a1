/*
 * GraphicRaycaster subclass that adds nothing and behaves like its base.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomRaycaster : GraphicRaycaster
{

}
