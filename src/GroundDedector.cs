using UnityEngine;

/// <summary>
/// Base of the body and vehicle parts: tracks contacts with Ground objects.
/// </summary>
public class GroundDedector : MonoBehaviour
{
    private int _groundContacts;

    public Rigidbody Rigidbody { get; private set; }

    public bool TouchGround
    {
        get { return _groundContacts > 0; }
    }

    protected virtual void Awake()
    {
        Rigidbody = GetComponent<Rigidbody>();
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.GetComponent<Ground>() != null)
            _groundContacts++;
    }

    protected virtual void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.GetComponent<Ground>() != null && _groundContacts > 0)
            _groundContacts--;
    }

    /// <summary>
    /// True when this part or any sibling part under the same parent touches the ground, so a
    /// ragdoll counts as grounded while any of its parts lies on the ground.
    /// </summary>
    public bool CheckForGrounded()
    {
        if (TouchGround)
            return true;
        Transform parent = transform.parent;
        if (parent == null)
            return false;
        for (int i = 0; i < parent.childCount; i++)
        {
            var part = parent.GetChild(i).GetComponent<GroundDedector>();
            if (part != null && part.TouchGround)
                return true;
        }
        return false;
    }
}
