/*
 * Keeps inactive MonoBehaviour instances for reuse. The constructor prebuilds maxCount instances
 * and deactivates them. retrieve activates and hands out the first one, or builds a new one when
 * the pool is empty. putback stores returned objects up to maxCount and destroys any beyond that.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool<T> where T : MonoBehaviour {

	public delegate T DelegateCreateInstance();

	public int _maxCount;

	public List<T> pool;

	public DelegateCreateInstance _createInstance;

	public Pool(int maxCount, DelegateCreateInstance createInstance) {
		pool = new List<T>();
		_maxCount = maxCount;
		for (var i = 0; i < _maxCount; i++) {
			_createInstance = createInstance;
			T t = _createInstance();
			t.gameObject.SetActive(false);
			pool.Add(t);
		}
	}

	public T retrieve() {
		if (pool.Count > 0) {
			T t = pool[0];
			t.gameObject.SetActive(true);
			pool.Remove(t);
			return t;
		} else {
			// A fresh instance is returned as the delegate made it, with no SetActive call.
			return _createInstance();
		}
	}

	public void putback(T t) {
		if (pool.Count < _maxCount) {
			t.gameObject.SetActive(false);
			pool.Add(t);
		} else {
			// Only maxCount objects are kept; extras are destroyed rather than stored.
			GameObject.Destroy(t.gameObject);
		}
	}
}
