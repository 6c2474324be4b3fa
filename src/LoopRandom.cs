using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 循环随机: hands out every element once in random order, then refills and starts again.
/// </summary>
public class LoopRandom<T> {
	private List<T> all_;
	private List<T> left_;

	public LoopRandom(T[] elements) {
		all_ = new List<T>(elements);
		left_ = new List<T>(elements);
	}

	public T GetNextElement() {
		if (left_.Count == 0) {
			left_.AddRange(all_);
		}
		int idx = Random.Range(0, left_.Count);
		T element = left_[idx];
		left_.RemoveAt(idx);
		return element;
	}

	/// <summary>
	/// The new element also joins the current round.
	/// </summary>
	public void AddElement(T element) {
		all_.Add(element);
		left_.Add(element);
	}
}
