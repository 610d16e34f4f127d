using UnityEngine;

namespace Extended
{
	//Def layers
	public static class Layer
	{
		/// <summary>
		/// Resolved once at class load; a layer name missing from the project gives -1.
		/// </summary>
		public static int 
		Default = LayerMask.NameToLayer("Default"),
		TransparentFX = LayerMask.NameToLayer("TransparentFX"),
		IgnoreRaycast = LayerMask.NameToLayer("Ignore Raycast"),
		Water = LayerMask.NameToLayer("Water"),
		UI = LayerMask.NameToLayer("UI"),
		Weapon = LayerMask.NameToLayer("Weapon"),
		Escenario = LayerMask.NameToLayer("Escenario");
	}

    //--------------------------------
    //Store false parent transform
    public class StoredTransform
    {
        //Actual transform copy
        public Vector3 position;
        /// <summary>
        /// Kept in world space so the pose can be reapplied whatever the current parent.
        /// </summary>
        public Quaternion rotation;

        //Mesh global copy
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale;

        public StoredTransform(Transform copy)
        {
            //TRS in Global Space
            position = copy.position;
            rotation = copy.rotation;

            //In local space, because we want to create the parent object whenever we want
            localPosition = copy.localPosition;
            localRotation = copy.localRotation;
            localScale = copy.localScale;
        }
    }

    //----------------------------------
    //Just a value with a max
    [System.Serializable]
    public class ControlledValue
    {
        public float value = 1f, max = 1f;
    }

    //-------------------------

    //Color Set
    [System.Serializable]
    public class AimColor
    {
        public Color neutral, friendly, enemy;
    }

    //---------------
    //Variable range

    [System.Serializable]
    public class Range
    {
        /// <summary>
        /// min defaults to 0, so a default Range spans 0 to 1.
        /// </summary>
        public float min, max = 1f;
        /// <summary>
        /// Starts at 0 even when that lies outside min..max, until Set is called.
        /// </summary>
        private float value;

        public Range()
        {

        }

        public Range(float initial)
        {
            this.min = initial;
            this.max = initial;
        }

        public Range(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// Assumes min &lt;= max; Clamp then keeps the stored value inside the range.
        /// </summary>
        public void Set(float v)
        {
            value = Mathf.Clamp(v, min, max);
        }

        public float Get()
        {
            return value;
        }
    }

    [System.Serializable]
    public class CharLOD
    {
        public string name;
        public GameObject parent;
        public Renderer[] lods;
        private int last;

        /// <summary>
        /// Must run before Manage: every renderer starts disabled and last points at the final one,
        /// the farthest level.
        /// </summary>
        public void SetLods()
        {
            // Renderer order under parent sets the level order, index 0 being the nearest.
            lods = parent.GetComponentsInChildren<Renderer>();
            foreach (Renderer _lod in lods)
                _lod.enabled = false;
            last = lods.Length - 1;
            parent.SetActive(false);
        }

        /// <summary>
        /// Only the previously enabled renderer is turned off, keeping exactly one enabled; actual
        /// must be below lods.Length. The first call after SetLods enables its level even when it
        /// is the last one.
        /// </summary>
        public void Manage(int actual)
        {
            if (actual != last || !lods[actual].enabled)
            {
                lods[last].enabled = false;
                lods[actual].enabled = true;
                last = actual;
            }
        }

        public bool isVisible()
        {
            if (lods.Length == 0)
                return false;
            return lods[last].isVisible;
        }

        public void SetOffscreen(bool b)
        {
            if (lods.Length == 0)
                return;
            SkinnedMeshRenderer skinned = lods[last].GetComponent<SkinnedMeshRenderer>();
            if (skinned)
                skinned.updateWhenOffscreen = b;
        }
    }
}
