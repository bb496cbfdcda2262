/*
 * A concrete, non-generic string event type, which Unity's serializer needs before it can show the
 * event in the Inspector.
 */
using UnityEngine.Events;

public class StringEvent : UnityEvent<string>
{
}
