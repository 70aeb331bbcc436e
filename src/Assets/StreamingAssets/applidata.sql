-- The game's master data (applidata): no table is read on the way to the title.
-- TEST_SKILL_EFFECT_MST: skill effects the battle builds itself (SkillUtility): the status errors a skill gives
-- (SkillCode0060: ID 20000 + STATUSERROR_CODE; the skill sets END_COUNT and PARAM_1). Poison: at each turn end
-- (END_TIMING_DIV 100), ADD_DAMAGE damage; strong poison and burn alike (their own classes deal ADD_DAMAGE), the others
-- last to the turn ends that the skill's END_COUNT gives.
-- ERROR_STATUS_MST: what a unit under a status error (ID = STATUSERROR_CODE) may do, as StatusError.EntityBase reads it:
-- 0 it may (attack, be hit, move, ...; CURE_*: the error goes on damage, on a move), else it may not. Poison: all but the cures.
-- Strong poison, burn, slow: as poison; palsy (攻撃不能): no attack; numbness (移動不能): no move of its own; sleep: neither,
-- until damage wakes it; stone: nothing, not even hit.
PRAGMA user_version = 1;
CREATE TABLE TEST_SKILL_EFFECT_MST (ID TEXT PRIMARY KEY, SKILL_EFFECT_DIV TEXT, END_TIMING_DIV TEXT, END_COUNT TEXT, SKILL_TARGET_CODE TEXT, REFERENCE_TARGET_CODE TEXT, ADD_DAMAGE TEXT, DAMAGE_RATIO TEXT, HIT_COUNT TEXT, PARAM_1 TEXT, PARAM_2 TEXT, PARAM_3 TEXT, PARAM_4 TEXT, PARAM_5 TEXT, DEL_FLAG TEXT);
INSERT INTO TEST_SKILL_EFFECT_MST VALUES
('20001', '60', '100', '0', '0', '0', '2', '0', '0', '1', '0', '0', '0', '0', '0'),
('20002', '60', '100', '0', '0', '0', '4', '0', '0', '2', '0', '0', '0', '0', '0'),
('20003', '60', '100', '0', '0', '0', '3', '0', '0', '3', '0', '0', '0', '0', '0'),
('20004', '60', '100', '0', '0', '0', '0', '0', '0', '4', '0', '0', '0', '0', '0'),
('20005', '60', '100', '0', '0', '0', '0', '0', '0', '5', '0', '0', '0', '0', '0'),
('20006', '60', '100', '0', '0', '0', '0', '0', '0', '6', '0', '0', '0', '0', '0'),
('20007', '60', '100', '0', '0', '0', '0', '0', '0', '7', '0', '0', '0', '0', '0'),
('20008', '60', '100', '0', '0', '0', '0', '0', '0', '8', '0', '0', '0', '0', '0');
CREATE TABLE ERROR_STATUS_MST (ID TEXT PRIMARY KEY, ENABLE_ATTACK TEXT, ENABLE_CROSSFIRE TEXT, SUFFER_DAMAGE TEXT, SUFFER_GUARDIAN TEXT, SUFFER_CROSSFIRE TEXT, MOVE TEXT, MOVE_FORCED TEXT, MOVE_EXCHANGE TEXT, CURE_DAMAGE TEXT, CURE_MOVE TEXT);
INSERT INTO ERROR_STATUS_MST VALUES
('1', '0', '0', '0', '0', '0', '0', '0', '0', '1', '1'),
('2', '0', '0', '0', '0', '0', '0', '0', '0', '1', '1'),
('3', '0', '0', '0', '0', '0', '0', '0', '0', '1', '1'),
('4', '1', '1', '0', '0', '0', '0', '0', '0', '1', '1'),
('5', '0', '0', '0', '0', '0', '1', '0', '1', '1', '1'),
('6', '1', '1', '0', '0', '0', '1', '0', '1', '0', '1'),
('7', '1', '1', '1', '1', '1', '1', '1', '1', '1', '1'),
('8', '0', '0', '0', '0', '0', '0', '0', '0', '1', '1');
