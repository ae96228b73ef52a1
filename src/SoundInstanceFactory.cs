/*
 * Factory specialised for SoundInstance objects that adds no members of its own.
 */
using UnityEngine;

public class SoundInstanceFactory : Factory<SoundInstance>
{

}
