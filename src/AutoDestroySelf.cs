using System;
using UnityEngine;

/// <summary>
/// Destroys its object lifetime seconds after it starts; actions given to OnDestroyed run as it
/// goes.
/// </summary>
public class AutoDestroySelf : MonoBehaviour
{
    [SerializeField] private float lifetime = 1f;

    private Action onDestroyed;

    void Start()
    {
        this.WaitAndDo(lifetime, () => Destroy(gameObject));
    }

    void OnDestroy()
    {
        onDestroyed?.Invoke();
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
