// Stand-in for Unity's scene objects: GameObject, Component, Transform, MonoBehaviour and the
// components that the scripts use. Plain ones record what they are told so that a run can show it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null check: unlike Unity, where a destroyed object also tests false.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return o is not null;
        }

        // A plain copy at the given pose; its components are not copied.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unity clones every component and child, and this stub copies neither.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        // A new object joins the scene that is loaded.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes: unlike Unity, no OnEnable or OnDisable message is sent.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Keeps the world pose.
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = p;
            rotation = r;
        }

        // Points forward at the target, with no roll.
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
            rotation = Quaternion.Euler((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;

        // Calls the method by name after time scaled seconds.
        public void Invoke(string methodName, float time)
        {
            Engine.Wait(Time.time + time, () => Engine.Send(this, methodName));
        }

        // Runs to the first yield at once; null resumes next frame, WaitForSeconds after scaled time.
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing and starts even on an inactive object, while Unity returns a
            // Coroutine and refuses to start one on an inactive object.
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                Engine.Wait(Time.time + wait, () => StartCoroutine(routine));
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum ForceMode
    {
        Impulse
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112
    }

    // Falls under gravity and moves by its velocity each frame unless kinematic; no collisions.
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// The mode is ignored, and the velocity changes even on a kinematic body, whereas Unity
        /// applies no force to a kinematic body.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force * (1 / mass);
        }

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity += new Vector3(0, -9.81f * dt, 0);
                transform.position += velocity * dt;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    // A contact, as the host reports it.
    public class Collision
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public Collision(GameObject other)
        {
            gameObject = other;
        }
    }

    public class AudioSource : Component
    {
        public bool mute;
        public int Plays;

        public void Play()
        {
            Plays++;
        }
    }

    public enum HumanBodyBones
    {
        Spine,
        Chest,
        LeftLowerArm,
        RightLowerArm,
        LeftHand,
        RightHand
    }

    public enum AvatarIKGoal
    {
        LeftFoot,
        RightFoot,
        LeftHand,
        RightHand
    }

    // Records parameters, triggers, bone rotations and IK goals by name.
    public class Animator : Component
    {
        public bool applyRootMotion;
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public readonly List<string> Triggers = new List<string>();

        public void SetBool(string name, bool value)
        {
            Values[name] = value;
        }

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
        }

        public void SetLookAtPosition(Vector3 position)
        {
            Values["LookAt"] = position;
        }

        public void SetLookAtWeight(float weight)
        {
            Values["LookAtWeight"] = weight;
        }

        public void SetBoneLocalRotation(HumanBodyBones bone, Quaternion rotation)
        {
            Values[bone.ToString()] = rotation;
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 position)
        {
            Values[goal + "Position"] = position;
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float weight)
        {
            Values[goal + "PositionWeight"] = weight;
        }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation)
        {
            Values[goal + "Rotation"] = rotation;
        }

        public void SetIKRotationWeight(AvatarIKGoal goal, float weight)
        {
            Values[goal + "RotationWeight"] = weight;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }
}
