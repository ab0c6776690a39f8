/*
 * Base for battle steps run as Unity coroutines. StartRun marks the step running, clears finished
 * and launches Run with the data, returning itself. The default Run ends at once through Finished.
 * Finished and Cancel both destroy the component, stop the coroutine and set the flags that
 * IsFinished reports.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace Battle
{
	public class SimpleAsyncProcessor : BattleBehaviour
	{
		public delegate IEnumerator RunMethod(DataAccessor data);

		[SerializeField]
		protected int _sortKey;

		[SerializeField]
		protected bool _runnning;

		[SerializeField]
		protected bool finished;

		public int SortKey
		{
			get
			{
				return _sortKey;
			}
		}

		public virtual bool IsBlocking
		{
			get
			{
				return false;
			}
		}

		protected virtual void Start()
		{
			initialized = true;
		}

		public virtual SimpleAsyncProcessor StartRun(DataAccessor data)
		{
			_runnning = true;
			finished = false;
			// Starting by name is what lets StopCoroutine("Run") in Finished stop this coroutine.
			StartCoroutine("Run", data);
			return this;
		}

		protected virtual IEnumerator Run(DataAccessor data)
		{
			Finished();
			return null;
		}

		protected virtual void Finished()
		{
			// Destroy takes effect at frame end, so the following lines still run.
			UnityEngine.Object.Destroy(this);
			StopCoroutine("Run");
			_runnning = false;
			finished = true;
		}

		public virtual void Cancel(DataAccessor data)
		{
			Finished();
		}

		public bool IsFinished()
		{
			return finished;
		}
	}
}
