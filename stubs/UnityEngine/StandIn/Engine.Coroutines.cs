// Stands in for the engine's coroutine scheduler: a coroutine runs at once to its first yield, then resumes
// after Update (null, WaitForSeconds, CustomYieldInstruction, Coroutine, AsyncOperation) or at the end of the
// frame (WaitForEndOfFrame); a yielded enumerator runs nested; it stops with its object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace StandIn
{
	public static partial class Engine
	{
		private static readonly List<UnityEngine.Coroutine> coroutines = new List<UnityEngine.Coroutine>();

		internal static UnityEngine.Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			UnityEngine.Coroutine coroutine = new UnityEngine.Coroutine(owner, routine);
			coroutines.Add(coroutine);
			Resume(coroutine);
			return coroutine;
		}

		// Runs the innermost routine to its next yield; a finished nested routine hands back to the one that yielded it.
		private static void Resume(UnityEngine.Coroutine coroutine)
		{
			while (!coroutine.finished)
			{
				if (coroutine.stack.Count == 0)
				{
					coroutine.finished = true;
					return;
				}
				IEnumerator top = coroutine.stack[coroutine.stack.Count - 1];
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					coroutine.finished = true;
					return;
				}
				if (coroutine.finished)
					return;
				if (!more)
				{
					coroutine.stack.RemoveAt(coroutine.stack.Count - 1);
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					coroutine.stack.Add(nested);
					continue;
				}
				coroutine.waitingOn = current;
				coroutine.yieldFrame = Time.frameCount;
				if (current is WaitForSeconds wait)
					coroutine.resumeTime = Time.time + wait.m_Seconds;
				return;
			}
		}

		private static bool Ready(UnityEngine.Coroutine coroutine, bool endOfFrame)
		{
			object waitingOn = coroutine.waitingOn;
			if (waitingOn is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || coroutine.yieldFrame >= Time.frameCount)
				return false;
			switch (waitingOn)
			{
			case WaitForSeconds _:
				return Time.time >= coroutine.resumeTime;
			case UnityEngine.Coroutine other:
				return other.finished;
			case AsyncOperation operation:
				return operation.isDone;
			default:
				return true;
			}
		}

		private static void StepCoroutines(bool endOfFrame)
		{
			foreach (UnityEngine.Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.finished)
					continue;
				if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
					coroutine.finished = true;
				else if (Ready(coroutine, endOfFrame))
					Resume(coroutine);
			}
			coroutines.RemoveAll(coroutine => coroutine.finished);
		}

		internal static void StopCoroutine(MonoBehaviour owner, UnityEngine.Coroutine coroutine)
		{
			if (coroutine != null && ReferenceEquals(coroutine.owner, owner))
				coroutine.finished = true;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (UnityEngine.Coroutine coroutine in coroutines)
			{
				if (ReferenceEquals(coroutine.owner, owner))
					coroutine.finished = true;
			}
		}
	}
}
