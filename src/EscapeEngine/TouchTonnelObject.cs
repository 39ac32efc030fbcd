/*
 * Lets a widget act as a touchable object that is switched on and off as one unit: the widget, its
 * collider and its GameObject. Component references are looked up on first use and cached. If the
 * object has no collider, one is added through NGUI, and a serialized identifier is created when
 * it is first read.
 */
using UnityEngine;

namespace EscapeEngine
{
[RequireComponent(typeof(UIWidget))]
public class TouchTonnelObject : MonoBehaviour
{

    #region Variables
    private UnityEngine.Collider _colliderComponent;
    private UIWidget _widgetComponent;
    #endregion

    #region Properties

    /// <summary>
    /// Looks up the collider on first access and caches it. If the object has none,
    /// NGUITools.AddWidgetCollider adds one and the lookup runs again.
    /// </summary>
    public virtual UnityEngine.Collider ColliderComponent
    {
        get
        {
            if (_colliderComponent == null)
            {
                _colliderComponent = gameObject.GetComponent<UnityEngine.Collider>();
                if (_colliderComponent == null)
                {
                    NGUITools.AddWidgetCollider(gameObject);
                    _colliderComponent = gameObject.GetComponent<UnityEngine.Collider>();
                }
            }

            return _colliderComponent;
        }
    }

    public UIWidget WidgetComponent
    {
        get
        {
            if (_widgetComponent == null)
            {
                _widgetComponent = gameObject.GetComponent<UIWidget>();
            }

            return _widgetComponent;
        }
    }

    #endregion

    #region ID
    [SerializeField, HideInInspector]
    Utilities.GOID.GOID _goid;

    /// <summary>
    /// Rebuilt from the GameObject whenever the stored value is null or its Name is empty, so an
    /// unset serialized field is filled on first read.
    /// </summary>
    public Utilities.GOID.GOID ID
    {
        get
        {
            if (_goid == null || string.IsNullOrEmpty(_goid.Name))
            {
                _goid = new Utilities.GOID.GOID(gameObject);
            }

            return _goid;
        }
    }
    #endregion

    #region  Interactive Logic

    /// <summary>
    /// Reads true only when the widget, the collider and the GameObject are all on. The setter
    /// compares against the widget's enabled flag alone, so setting true does nothing to an
    /// inactive GameObject whose widget is already enabled.
    /// </summary>
    public bool IsActive
    {
        get
        {
            return WidgetComponent.enabled && ColliderComponent.enabled && gameObject.activeSelf;
        }
        set
        {
            if (WidgetComponent.enabled != value)
            {
                if (value)
                {
                    WidgetComponent.enabled = value;
                    ColliderComponent.enabled = value;
                    gameObject.SetActive(value);
                }
                else
                {
                    WidgetComponent.enabled = value;
                    ColliderComponent.enabled = value;
                    gameObject.SetActive(value);
                }
            }
        }
    }

    public void ActivateObject()
    {
        IsActive = true;
    }

    public void DeactivateObject()
    {
        IsActive = false;
    }
    #endregion
}
}
