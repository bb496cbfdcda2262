/*
 * Forwards this object's 2D trigger and collision messages to UnityEvents so other code or
 * inspector bindings can react to them. On Reset it also sets up a trigger collider with a
 * kinematic body.
 */
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// Concrete non-generic subclasses, used as the runtime type of the event fields below.
/// </summary>
public class Collider2DEvent : UnityEvent<Collider2D>{ }
public class Collision2DEvent : UnityEvent<Collision2D>{ }


public class TriggerEmitter : MonoBehaviour
{
    public UnityEvent<Collider2D> OnTriggerEnter2d = new Collider2DEvent();
    public UnityEvent<Collider2D> OnTriggerStay2d = new Collider2DEvent();
    public UnityEvent<Collider2D> OnTriggerExit2d = new Collider2DEvent();

    public UnityEvent<Collision2D> OnCollisionEnter2d = new Collision2DEvent();
    public UnityEvent<Collision2D> OnCollisionStay2d = new Collision2DEvent();
    public UnityEvent<Collision2D> OnCollisionExit2d = new Collision2DEvent();

    void OnTriggerEnter2D(Collider2D collision) {
        // Unity still sends physics messages to a disabled behaviour, so this check is what
        // silences the events while the component is turned off.
        if(enabled)
          OnTriggerEnter2d?.Invoke(collision);
    }

    void OnTriggerStay2D(Collider2D collision) {
        if(enabled)
          OnTriggerStay2d?.Invoke(collision);
    }

    void OnTriggerExit2D(Collider2D collision) {
        if(enabled)
          OnTriggerExit2d?.Invoke(collision);
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if(enabled)
           OnCollisionEnter2d?.Invoke(collision);
    }
    void OnCollisionStay2D(Collision2D collision) {
        if(enabled)
          OnCollisionStay2d?.Invoke(collision);
    }
    void OnCollisionExit2D(Collision2D collision) {
        if(enabled)
          OnCollisionExit2d?.Invoke(collision);
    }

    /// <summary>
    /// In the editor, Reset reuses or adds a BoxCollider2D and makes it a 25 by 25 trigger. It also
    /// adds a kinematic Rigidbody2D so the object takes part in trigger contacts without being
    /// moved by physics.
    /// </summary>
    void Reset() {
        var col = GetComponent<BoxCollider2D>();
        
        if (col == null) {
            col = gameObject.AddComponent<BoxCollider2D>();
        }
        col.isTrigger = true;
        col.size = new Vector2(25,25);

        var rb = GetComponent<Rigidbody2D>();
        if (rb == null) {
            rb = gameObject.AddComponent<Rigidbody2D>();
        }
        rb.isKinematic = true;
    }
}
