/*
 * Static queries that pick units from a list by distance: the single nearest unit, all units in
 * range, or all units in range that also sit inside a view cone. Each query first drops units
 * found in the exclusion list, dead units unless bWithDeath is set, and inactive units when
 * bOnlyActive is set. The owner-based overloads also drop units whose type bit is set in
 * nExceptType. Distances run edge to edge: collision radii are subtracted from the centre
 * distance, measured from a point or from an owner unit. Each cone variant calls the matching
 * range query and then trims its result by angle.
 */
using UnityEngine;
using System.Collections.Generic;

//찾는 유닛
public class FindUnitFuntion
{
	/// <summary>
	/// Returns the unit with the smallest edge distance strictly below fInRange, or null if none
	/// qualifies. Because the test is strict, a later unit at the same edge distance never replaces
	/// an earlier one. Example: with fInRange 10, a unit 6 away with radius 1 scores 5 and wins
	/// over a unit 7 away with radius 1, which scores 6.
	/// </summary>
	public static Unit GetFindNearUnit( List<Unit> listData, Vector3 vPos, float fInRange = float.MaxValue,
	                                    List<Unit> listUnitExcept = null, bool bOnlyActive = true, bool bWithDeath = false )
	{
		float minDist = fInRange;
		Unit unitResult = null;
		int count = listData.Count;
		for( int i = 0; i < count; ++ i )
		{
			Unit unit = listData[ i  ];

			// The exclusion list is scanned linearly for every candidate, so the cost grows with
			// the product of both list sizes.
			bool bExcept = false;
			if( listUnitExcept != null )
			{
				int countExcept = listUnitExcept.Count;
				for( int i2 = 0; i2 < countExcept; ++ i2 )
				{
					Unit unitExcept = listUnitExcept[ i2  ];

					if( unit == unitExcept )
					{
						bExcept = true;
						break;
					}
				}
			}
			if( bExcept )
				continue;

			if( unit.IsDead() && !bWithDeath  )
				continue;
			if( !unit.m_bActive && bOnlyActive )
				continue;

			float dist = Vector3.Distance( unit.GetPosition(), vPos );
			// The range test and the stored minimum both use the distance less the collision radius,
			// so later units are compared against the same measure.
			if( minDist > dist - unit.GetColRadius() )
			{
				minDist = dist - unit.GetColRadius();
				unitResult = unit;
			}
		}

		return unitResult;
	}
	//list에서 원하는 범위 내 유닛들 검색
	public static List<Unit> GetFindNearUnits( List<Unit> listData, Vector3 vPos, float fInRange = float.MaxValue,
	                                           List<Unit> listUnitExcept = null, bool bOnlyActive = true, bool bWithDeath = false  )
	{
		// Collects every unit whose edge distance is at most fInRange. The test is inclusive here,
		// unlike the strict test in the nearest-unit query. Units keep their listData order.
		List<Unit> listTemp = new List<Unit>();
		int count = listData.Count;
		for( int i = 0; i < count; ++ i )
		{
			Unit unit = listData[ i  ];

			bool bExcept = false;
			if( listUnitExcept != null )
			{
				int countExcept = listUnitExcept.Count;
				for( int i2 = 0; i2 < countExcept; ++ i2 )
				{
					Unit unitExcept = listUnitExcept[ i2  ];

					if( unit == unitExcept )
					{
						bExcept = true;
						break;
					}
				}
			}
			if( bExcept )
				continue;

			if( unit.IsDead() && !bWithDeath  )
				continue;
			if( !unit.m_bActive && bOnlyActive )
				continue;

			float dist = Vector3.Distance( unit.GetPosition(), vPos );
			if( fInRange >= dist - unit.GetColRadius() )
			{
				listTemp.Add( unit );
			}
		}

		return listTemp;
	}
	//플레이어를 기준으로 놓고 플레이어가 바라보는 각도 내에 유닛들이 있는지 체크
	public static List<Unit> GetFindNearUnitsInAngle( List<Unit> listData, Vector3 vPos, Vector3 vDir, float fInRange = float.MaxValue, float fInAngle = 0 
	                                                 ,List<Unit> listUnitExcept = null, bool bOnlyActive = true, bool bWithDeath = false )
	{
		List<Unit> listTemp = GetFindNearUnits( listData, vPos, fInRange, listUnitExcept, bOnlyActive, bWithDeath );

		// An angle of 0 or of 360 and above turns the cone test off, so the plain range result is
		// returned.
		if(  fInAngle == 0 || fInAngle >= 360 )
			return listTemp;
		
		// The full cone width is halved, so each side of vDir is compared against half of it.
		// Example: fInAngle 90 keeps units up to 45 degrees to either side.
		fInAngle *= 0.5f;

		// The loop walks backwards so that removing a unit does not shift the entries still to be
		// checked.
		for( int i = listTemp.Count - 1; i >= 0; -- i )
		{
			Unit unit = listTemp[ i ];

			Vector3 dir = (unit.GetPosition() - vPos).normalized;
			float inAngle = Vector3.Angle( vDir, dir);
			
			if( fInAngle < inAngle )
			{
				// For each rejected unit, the two cone edges are drawn as debug lines for 1
				// second, rotated about world up: blue on the negative side and red on the
				// positive side.
				Quaternion qRotm = Quaternion.AngleAxis(-fInAngle, Vector3.up);
				Vector3 nDir = qRotm * vDir;
				Debug.DrawLine(vPos, vPos + nDir * fInRange, Color.blue, 1.0f);

				Quaternion qRotp = Quaternion.AngleAxis(fInAngle, Vector3.up);
				Vector3 pDir = qRotp * vDir;
				Debug.DrawLine(vPos, vPos + pDir * fInRange, Color.red, 1.0f);
				listTemp.Remove( unit );
			}
		}

		return listTemp;
	}

	/// <summary>
	/// Works like the point-based nearest query, but it subtracts both the owner's and the
	/// candidate's radius and also skips reviving units. Example: centres 5 apart with radii 0.5
	/// and 1 score 3.5.
	/// </summary>
	public static Unit GetFindNearUnit( List<Unit> listData, Unit ownerUnit, float fInRange = float.MaxValue,
	                                    List<Unit> listUnitExcept = null, int nExceptType = 0, bool bOnlyActive = true, bool bWithDeath = false )
	{
		float minDist = fInRange;
		Unit unitResult = null;
		int count = listData.Count;
		for( int i = 0; i < count; ++ i )
		{
			Unit unit = listData[ i  ];

			bool bExcept = false;
			if( listUnitExcept != null )
			{
				int countExcept = listUnitExcept.Count;
				for( int i2 = 0; i2 < countExcept; ++ i2 )
				{
					Unit unitExcept = listUnitExcept[ i2  ];

					if( unit == unitExcept )
					{
						bExcept = true;
						break;
					}
				}
			}
			if( bExcept )
				continue;

			// A value of 0 switches the type filter off. Otherwise each unit type is tested as a
			// bit of nExceptType, and a match excludes the unit.
			if( nExceptType != 0 )
			{
				if( BitwiseOperation.CheckBitSet( nExceptType, (byte)unit.GetUnitType() ) )
					continue;
			}

			if( unit.IsDead() && !bWithDeath  )
				continue;
			// Only this single-nearest query skips units that report IsRevival.
			if( unit.IsRevival() )
				continue;
			if( !unit.m_bActive && bOnlyActive )
				continue;

			float dist = Vector3.Distance( unit.GetPosition(), ownerUnit.GetPosition() );
			if( minDist > dist - unit.GetColRadius() - ownerUnit.GetColRadius() )
			{
				minDist = dist - unit.GetColRadius() - ownerUnit.GetColRadius();
				unitResult = unit;
			}
		}
		
		return unitResult;
	}
	
	/// <summary>
	/// Collects all units within fInRange of the owner, edge to edge, with the same inclusive test
	/// as the point-based list query and the same type filter. Reviving units are not skipped here.
	/// </summary>
	public static List<Unit> GetFindNearUnits( List<Unit> listData, Unit ownerUnit, float fInRange = float.MaxValue,
	                                           List<Unit> listUnitExcept = null, int nExceptType = 0, bool bOnlyActive = true, bool bWithDeath  = false )
	{
		List<Unit> listTemp = new List<Unit>();
		int count = listData.Count;
		for( int i = 0; i < count; ++ i )
		{
			Unit unit = listData[ i  ];

			bool bExcept = false;
			if( listUnitExcept != null )
			{
				int countExcept = listUnitExcept.Count;
				for( int i2 = 0; i2 < countExcept; ++ i2 )
				{
					Unit unitExcept = listUnitExcept[ i2  ];

					if( unit == unitExcept )
					{
						bExcept = true;
						break;
					}
				}
			}
			if( bExcept )
				continue;

			if( nExceptType != 0 )
			{
				if( BitwiseOperation.CheckBitSet( nExceptType, (byte)unit.GetUnitType() ) )
					continue;
			}

			if( unit.IsDead() && !bWithDeath  )
				continue;
			if( !unit.m_bActive && bOnlyActive )
				continue;

			float dist = Vector3.Distance( unit.GetPosition(), ownerUnit.GetPosition() );
			if( fInRange >= dist - unit.GetColRadius() - ownerUnit.GetColRadius() )
			{
				listTemp.Add( unit );
			}
		}
		
		return listTemp;
	}

	//플레이어를 기준으로 놓고 플레이어가 바라보는 각도 내에 유닛들이 있는지 체크
	public static List<Unit> GetFindNearUnitsInAngle( List<Unit> listData, Unit ownerUnit, Vector3 vDir, float fInRange = float.MaxValue, float fInAngle = 0 
	                                                ,List<Unit> listUnitExcept = null, int nExceptType = 0, bool bOnlyActive = true, bool bWithDeath = false )
	{
		List<Unit> listTemp = GetFindNearUnits( listData, ownerUnit, fInRange, listUnitExcept, nExceptType, bOnlyActive, bWithDeath );
		
		if(  fInAngle == 0 || fInAngle >= 360 )
			return listTemp;
		
		fInAngle *= 0.5f;
		
		for( int i = listTemp.Count - 1; i >= 0; -- i )
		{
		    Unit unit = listTemp[ i ];
			
			// The angle is measured from the owner's position, and no debug lines are drawn here.
			Vector3 dir = (unit.GetPosition() - ownerUnit.GetPosition()).normalized;
			float inAngle = Vector3.Angle( vDir, dir);
			
			if( fInAngle < inAngle )
			{
				listTemp.Remove( unit );
			}
		}
		
		return listTemp;
	}

	/// <summary>
	/// Gives the gap between the two collision surfaces. The result is negative when the units
	/// overlap.
	/// </summary>
	public static float GetDistanceUnit( Unit unit1, Unit unit2 )
	{
		return Vector3.Distance( unit1.GetPosition(), unit2.GetPosition() ) - unit1.GetColRadius( ) - unit2.GetColRadius( );
	}

}
