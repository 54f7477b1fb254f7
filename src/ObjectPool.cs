using UnityEngine;
using System.Collections.Generic;

namespace Wage
{
	/// <summary>
	/// Pool of footprints made from the prefab: GetObject hands one out active, PutObject takes it
	/// back inactive, Cleanup takes back every one still out.
	/// </summary>
	public class ObjectPool : MonoBehaviour
	{
		public FootprintController prefab;

		private Stack<FootprintController> freeObjects = new Stack<FootprintController>();
		private List<FootprintController> usedObjects = new List<FootprintController>();

		public FootprintController GetObject()
		{
			FootprintController obj = this.freeObjects.Count > 0 ? this.freeObjects.Pop() : Instantiate(this.prefab) as FootprintController;
			obj.gameObject.SetActive(true);
			this.usedObjects.Add(obj);
			return obj;
		}

		public void PutObject(FootprintController obj)
		{
			obj.gameObject.SetActive(false);
			this.usedObjects.Remove(obj);
			this.freeObjects.Push(obj);
		}

		public void Cleanup()
		{
			foreach (FootprintController obj in this.usedObjects.ToArray())
			{
				this.PutObject(obj);
			}
		}
	}
}
