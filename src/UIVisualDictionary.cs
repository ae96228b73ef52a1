/*
 * Visual dictionary with no additions, whose own type lets VisualSystem find it by exact type
 * match.
 */
using UnityEngine;

public class UIVisualDictionary : BaseVisualDictionary {


}
