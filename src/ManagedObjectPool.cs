using System.Collections.Generic;

/// <summary>
/// Pool of plain objects: GetObject takes a free one (making a new one when none is left),
/// ReturnObject gives it back.
/// </summary>
public class ManagedObjectPool<T> where T : new()
{
	private Stack<T> freeObjects;

	public ManagedObjectPool(int capacity)
	{
		this.freeObjects = new Stack<T>(capacity);
		this.EnsureCapacity(capacity);
	}

	public void EnsureCapacity(int capacity)
	{
		while (this.freeObjects.Count < capacity)
		{
			this.freeObjects.Push(new T());
		}
	}

	public T GetObject()
	{
		return this.freeObjects.Count > 0 ? this.freeObjects.Pop() : new T();
	}

	public void ReturnObject(T obj)
	{
		this.freeObjects.Push(obj);
	}
}
