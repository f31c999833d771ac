/*
 * Serializable settings that compute a position for a transform from a target position plus an
 * optionally flipped offset. Only the axes whose x, y or z flags are set are overridden, and the
 * result is then clamped through an optional VectorLimit.
 */
using UnityEngine;

[System.Serializable]
public class PositionSetting {
    [SerializeField]
    private bool _isEnabled; //Always necessary
    public bool setTartgetPosition;

    public bool closestTarget; //Always necessary
    
    public bool once;

    

    public Vector3 offset;
    public bool offsetFlipX;
    public bool offsetFlipY;
    public bool offsetFlipZ;

    public bool x = true;
    public bool y = true;
    public bool z = true;

    public VectorLimit limit;
	
	public bool isEnabled {
		get {
			return _isEnabled;
		}
	}

	public void SetPosition (Transform transform, Transform target) {
		SetPosition(transform, target.position);
	}
	
	public Vector3 GetPosition (Transform transform, Vector3 targetPosition) {
		Vector3 position = transform.position;
		
		Vector3 targetPos = new Vector3(0f, 0f, 0f);

		// Without setTartgetPosition the base is the origin, so the selected axes take the bare
		// offset in world space.
		if (setTartgetPosition) {
			targetPos = targetPosition;
		}


		// For example, offset (1, 2, 0) with offsetFlipX and a target at (5, 0, 0) gives (4, 2, 0)
		// before axis selection.
		Vector3 tempOffset = offset;
		if (offsetFlipX) {
			tempOffset.x = -tempOffset.x;
		}
		
		if (offsetFlipY) {
			tempOffset.y = -tempOffset.y;
		}
		
		if (offsetFlipZ) {
			tempOffset.z = -tempOffset.z;
		}

		targetPos += tempOffset;

        if (x)
        {
            position.x = targetPos.x;
        }

        if (y)
        {
            position.y = targetPos.y;
        }

        if (z)
        {
            position.z = targetPos.z;
        }

		// Clamping runs after the axis overrides, so it also applies to axes that kept the
		// transform's own value.
		if (limit.isEnabled) {
			position = limit.GetLimit(position);
		}

		return position;
	}
	
	public void SetPosition (Transform transform, Vector3 targetPosition) {
		transform.position = GetPosition(transform, targetPosition);
	}

	[System.Serializable]
	public class VectorLimit {
		[SerializeField]
		private bool _isEnabled;
		
		public Vector3 min;
		public Vector3 max;
		
		public bool x = true;
		public bool y = true;
		public bool z = true;

		public bool isEnabled {
			get {
				return _isEnabled;
			}
		}

		/// <summary>
		/// Each flagged axis is clamped to its min/max through CustomUtility.Limit; unflagged axes
		/// pass through unchanged.
		/// </summary>
		public Vector3 GetLimit (Vector3 vector) {
			Vector3 returnVector = vector;

			if (x) {
				returnVector.x = CustomUtility.Limit(vector.x, min.x, max.x);
			}
			
			if (y) {
				returnVector.y = CustomUtility.Limit(vector.y, min.y, max.y);
			}
			
			if (z) {
				returnVector.z = CustomUtility.Limit(vector.z, min.z, max.z);
			}

			return returnVector;
		}
	}
}
