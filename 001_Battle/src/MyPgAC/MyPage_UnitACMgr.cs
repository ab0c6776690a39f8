/*
 * Coordinates up to three unit animation controllers on the my page through one shared TBtime
 * timer. OnUpdate feeds the elapsed time to each controller. On each timer signal it tells the
 * next slot to change pattern, wrapping to slot 0 after the last one. A touch on a model stops the
 * timer and makes every unit salute, and the timer restarts when the highest occupied slot reports
 * that its salute has ended. EraseMenu and DispMenu start a UI switch whose completion is tracked
 * per slot in _changeUIReady.
 */
using UnityEngine;

namespace MyPgAC
{
	public class MyPage_UnitACMgr
	{
		/// <summary>
		/// Indexed by position from 0 to UNIT_NUM_MAX - 1. Empty slots are null and are skipped by
		/// every loop here.
		/// </summary>
		protected MyPage_UnitACCtrl[]	_unitAC;
		
		protected TBtime	_time;
		
		public int	_unitNum = 0;
		
		public  const int 		UNIT_NUM_MAX	= 	3;
		
		private int 			nowAC 			= 0;
		protected bool			_changeUiDoing	= false;
		public	bool			_dispUI			= true;
		
		//サムネイル詳細で表示の切り替え
		protected bool	_showDetail = false;
		
		//アニメ切り替えが終わって画面位置切り替えの準備ができたか？ 全員準備ができたら、切り替え。
		protected bool[]	_changeUIReady;
		
		private bool			_contactTouch = false;
                   	
		public MyPage_UnitACMgr ()
		{
			_unitAC			= new MyPage_UnitACCtrl[UNIT_NUM_MAX];
			_changeUIReady	= new bool[UNIT_NUM_MAX];
			_time			= new TBtime();
			nowAC 			= 0;
			_changeUiDoing	= false;
		}
		
		public void StartTime()
		{
			_time.StartTime(g_db.MyPageUnitParam.get_totalTime(0));
		}
		
		public void OnUpdate()
		{
			
			_time.Update();
			if( _time.Signal() )
			{
				// After slots 0 and 1 the timer stays stopped here. Only the wrap past slot 2
				// restarts it within this method.
				_time.StopTime();
				
				if( _unitAC[nowAC] != null )
					_unitAC[nowAC].ChangePattern();
				
					nowAC++;
				
				if( nowAC >= UNIT_NUM_MAX )
				{
					nowAC = 0;	
					_time.StartTime( g_db.MyPageUnitParam.get_totalTime(0) );
				}
			
			}
			else
			{
				for( int i = 0; i < UNIT_NUM_MAX; i++ )
				{
					if( _unitAC[i] != null )
					_unitAC[i].OnUpdate( _time.GetTime() );
				}
			}
		}
		
		public void	MyPgUnitInitilize(GameObject model, int unit_id, int level, int pos, int exceed)
		{
			_unitAC[pos] = new MyPage_UnitACCtrl(this);
			_unitAC[pos].Initilaize( model, unit_id, level, pos, exceed);
		}
		
		
		public MyPage_UnitACCtrl	GetACCtrl( int no )
		{
			if( no < 0 || no >= UNIT_NUM_MAX )
				return null;

			return _unitAC[no];
		}
		
		public void	EraseMenu()
		{
				_changeUiDoing = true;
				_dispUI = false;
			
				for ( int i = 0; i < UNIT_NUM_MAX; i++ )
				{
			    if ( _unitAC[i] != null )
			    {
			        // Only units that can switch now get their ready flag cleared. Others keep
			        // their previous flag, which IsAllReadyCahngeUI still checks.
			        if ( _unitAC[i].IsChangeUIRoutine() )
			        {
			        _changeUIReady[i] = false;
			        _unitAC[i].ChangeUIMode();
			        }
			    }
				}
		}
		
		
		public void	DispMenu()
		{
			_changeUiDoing = true;
			_dispUI = true;
			
				for ( int i = 0; i < UNIT_NUM_MAX; i++ )
				{
			    if ( _unitAC[i] != null )
			    {
			        if ( _unitAC[i].IsChangeUIRoutine() )
			        {
			        _changeUIReady[i] = false;
			        _unitAC[i].ChangeUIMode();
			        }
			    }
				}
		}
		
		
		public void	ResetTime()
		{
			_changeUiDoing			= false;
			_contactTouch			= false;
			
			_time.StartTime(g_db.MyPageUnitParam.get_totalTime(0));
		}
		
		public void	AllSaluteEnd( int atkid )
		{
			int	endno = 0;
			
			// Finds the highest occupied slot: with slots 0 and 1 filled this gives 1, and with
			// none filled it stays 0.
			for( int i = UNIT_NUM_MAX -1 ; i >= 0; i-- )
			{
				if( _unitAC[i] != null )
				{
					endno	=	i;
					break;
				}
			}
			
			if( atkid == endno )			
			{
				_contactTouch	= false;
				_time.Restart();	
			}				
		}
		
		public void	ModelEvent( int no )
		{
			// Touches are ignored during a menu switch and while a salute sequence is running.
			// _contactTouch is cleared again by AllSaluteEnd or ResetTime.
			if( _changeUiDoing )
				return;
			
			if( !_contactTouch )
			{
				_unitAC[no].ContactTouch();
				
				_contactTouch	= true;
				_time.StopTime();
				
				for( int i = 0 ; i < UNIT_NUM_MAX; i++ )
				{
					if( _unitAC[i] != null )
						_unitAC[i].AllSalute();
				}
			
			}
		}
		
		public void	SetDispDetail()
		{
			for( int i = UNIT_NUM_MAX -1 ; i >= 0; i-- )
			{
				if( _unitAC[i] != null )
					_unitAC[i].ChangeActive(false);
			}
		}
		
		public void	ReturnDetail()
		{
			ResetTime();
				
			for( int i = UNIT_NUM_MAX -1 ; i >= 0; i-- )
			{
				if( _unitAC[i] != null )
				{
					_unitAC[i].ChangeActive(true);
					// Each unit is reset with its own slot index.
					_unitAC[i].Reset(i);
				}
			}
		}
		
		public bool IsAllReadyCahngeUI()
		{
			for ( int i = 0; i < UNIT_NUM_MAX; i++ )
			{
			    if ( _unitAC[i] != null && !_changeUIReady[i] )
			    {
					return false;
			    }
			}
			return true;
		}
		
		public void EndReadyChangeUI( int index )
		{
			_changeUIReady[index] = true;			
		}
		
		
		public void	ModelCache()
		{
			GameObject obj	= GameObject.Find("UIResident");
			
			// Without a UIResident object, nothing is cached or hidden.
			if( obj )
			{
				for ( int i = 0; i < UNIT_NUM_MAX; i++ )
				{
					if( _unitAC[i] != null )
					{
						_unitAC[i].CahceObj(obj);
						_unitAC[i].ChangeActive(false);
					}
				}
			}
		}
		
		public void ReleaseVoice()
		{
			for( int i = 0; i < UNIT_NUM_MAX; i++ )
			{
				if( _unitAC[i] != null )
					_unitAC[i].ReleaseVoice();
			}
		}
	}
	
}
