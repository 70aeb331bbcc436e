/*
 * Shared base for status ailments. The constructor looks up an error-status master row by the
 * effect's PARAM_1 and also turns PARAM_1 into a status code. The Is... properties expose that
 * row's columns as flags. Copies made for another owner reuse the source's row and code instead of
 * looking them up again.
 */
namespace StatusError
{
	
	
	public abstract class StatusErrorEffectBase : Skill.ParsedEffectMaster
	{	
	}
	
	public abstract class EntityBase : Skill.EntityBase
	{
		
		private ParsedInfo_ErrorStatusMaster _dbmaster;
		
		private MGDef.SKILL.STATUSERROR_CODE _statusErrorDiv;
		
		public EntityBase(MGChrParam owner, API_common.skillEffectInfo effBase)
                : 
                base(owner, effBase)
		{	
			// The row lookup runs before the enum conversion. Enum.Parse accepts a numeric string
			// and yields that value even when no named member matches, so an unknown number is not
			// rejected here.
			ParsedErrorStatusMaster(effBase.PARAM_1);
			this._statusErrorDiv = ((MGDef.SKILL.STATUSERROR_CODE)(System.Enum.Parse(typeof(MGDef.SKILL.STATUSERROR_CODE), effBase.PARAM_1.ToString())));
		}
		
		public EntityBase(EntityBase entity, MGChrParam affectOwner)
                : 
                base(entity, affectOwner)
		{
			this._dbmaster = entity._dbmaster;
			this._statusErrorDiv = entity._statusErrorDiv;
		}
		
		public bool IsAttackEnable
		{
			get
			{
				// Each flag is true only when its master column is 0 and false for any other
				// value; for example, _move = 1 makes IsMoveEnable false.
				return (this._dbmaster._enable_attack == 0);
			}
		}
		
		public bool IsCrossFireEnable
		{
			get
			{
				return (this._dbmaster._enable_crossfire == 0);
			}
		}
		
		public bool IsSufferDamageEnable
		{
			get
			{
				return (this._dbmaster._suffer_damage == 0);
			}
		}
		
		public bool IsSufferGuardianEnable
		{
			get
			{
				return (this._dbmaster._suffer_guardian == 0);
			}
		}
		
		public bool IsSufferCrossFireEnable
		{
			get
			{
				return (this._dbmaster._suffer_crossfire == 0);
			}
		}
		
		public bool IsMoveEnable
		{
			get
			{
				return (this._dbmaster._move == 0);
			}
		}
		
		public bool IsFixMoveEnable
		{
			get
			{
				return (this._dbmaster._move_forced == 0);
			}
		}
		
		public bool IsExchangeMove
		{
			get
			{
				return (this._dbmaster._move_exchange == 0);
			}
		}
		
		public bool IsEraseByDamage
		{
			get
			{
				return (this._dbmaster._cure_damage == 0);
			}
		}
		
		public bool IsEraseByMove
		{
			get
			{
				return (this._dbmaster._cure_move == 0);
			}
		}
		
		public MGDef.SKILL.STATUSERROR_CODE StatusErrorDiv
		{
			get
			{
				return this._statusErrorDiv;
			}
		}
		
		public void ParsedErrorStatusMaster(int id)
		{
			// Replaces _dbmaster with the row whose ID column matches id as a decimal string.
			// Because this is public, a later call changes every flag but leaves StatusErrorDiv as
			// it was.
			this._dbmaster = WeldaNex.SADBParserBase<DataParser_ErrorStatusMaster, ParsedInfo_ErrorStatusMaster>.Instance.Parse("ID", id.ToString(), 0);
		}
	}
}
