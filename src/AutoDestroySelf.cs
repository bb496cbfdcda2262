using System;
using UnityEngine;

/// <summary>
/// Destroys its object lifetime seconds after it starts; actions given to OnDestroyed run when
/// the lifetime ends, just before it goes, and not when something else destroys it first.
/// </summary>
public class AutoDestroySelf : MonoBehaviour
{
    [SerializeField] private float lifetime = 1f;

    private Action onDestroyed;

    void Start()
    {
        this.WaitAndDo(lifetime, () =>
        {
            onDestroyed?.Invoke();
            Destroy(gameObject);
        });
    }

    public AutoDestroySelf OnDestroyed(Action action)
    {
        onDestroyed += action;
        return this;
    }

    public AutoDestroySelf WinOnDestroyed()
    {
        return OnDestroyed(() => GameManager.instance.WinLevel());
    }
}
