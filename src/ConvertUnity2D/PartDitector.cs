/*
 * Each LateUpdate, in edit mode as well as play mode, copies the public localEulerAngles and
 * orderInLayer fields onto this object's rotation and its SpriteRenderer's sorting order, so
 * values edited in the Inspector show at once.
 */
using UnityEngine;

namespace ConvertUnity2D
{
	//Editor上でorderInLayerを反映する
	[ExecuteInEditMode]
	public class PartDitector : MonoBehaviour  {
		private SpriteRenderer spriteRenderer;

		public float orderInLayer;
		public Vector3 localEulerAngles;

		// Use this for initialization
		void Start () {
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		
		// Update is called once per frame
		void LateUpdate () {
			SetLocalEulerAngles();

			SetOrderInLayer();
		}

		void SetLocalEulerAngles()
		{
			// The rotation is written only when the hash codes of the current and wanted angles
			// differ.
			if (transform.localEulerAngles.GetHashCode() != localEulerAngles.GetHashCode())
			{
				transform.localEulerAngles = localEulerAngles;
			}
		}

		void SetOrderInLayer()
		{
			if (spriteRenderer == null)
				return;

			// The float is cast to int, which truncates toward zero, so 2.7 becomes order 2.
			if ((int)orderInLayer != spriteRenderer.sortingOrder)
			{
			   spriteRenderer.sortingOrder = (int)orderInLayer;
			}
		}

	}
}
