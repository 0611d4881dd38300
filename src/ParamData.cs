/*
 * Holds the player's lasting progress: parameters for 14 character slots (slot 0 is the PC), the
 * PC's experience and 16 trainable skills. Training adds TP to a main parameter or a skill. When a
 * threshold is reached, it raises the value and resets that TP. It also works out which skills can
 * be learned and expands learned levels into per-level skill copies.
 */
using System;
using System.Collections.Generic;

[Serializable]
    public class ParamData {
        public static int battleCharactersNum = 14;

        public CharacterParams[] characterParamsList;
        public int exp;
        public Skill[] skills;
        public ParamData() {
            this.exp = 0;
            this.characterParamsList = new CharacterParams[battleCharactersNum];
            this.skills = new Skill[]{
                ActionList.DamageAttack.GetSkill(),
                ActionList.CriticalAttack.GetSkill(),
                ActionList.RushAttack.GetSkill(),
                ActionList.SpAttack.GetSkill(),
                ActionList.DamageGain.GetSkill(),
                ActionList.HitGain.GetSkill(),
                ActionList.AvoidRateGain.GetSkill(),
                ActionList.ArmorGain.GetSkill(),
                ActionList.HpGain.GetSkill(),
                ActionList.SpGain.GetSkill(),
                ActionList.DamageDown.GetSkill(),
                ActionList.HitDown.GetSkill(),
                ActionList.AvoidRateDown.GetSkill(),
                ActionList.ArmorDown.GetSkill(),
                ActionList.HpCharge.GetSkill(),
                ActionList.SpCharge.GetSkill()
            };
        }
        public CharacterParams pcParams {
            set {this.characterParamsList[0] = value;}
            get {return this.characterParamsList[0];}
        }
        /// <summary>
        /// The enum's numeric value is used directly as the slot index.
        /// </summary>
        public CharacterParams GetParams(AllCharacterList character) {
            return this.characterParamsList[(int)character];
        }
        public Param GetPcMainParam(MainParam param) {
            return pcParams.GetParamClass(param);
        }
        public Param GetPcMainParam(TrainingMenu menu) {
            return pcParams.GetParamClass(menu.GetMainParam());
        }
        public void SetPcHp(int value) {
            pcParams.SetHp(value);
        }
        public void SetPcSp(int value) {
            pcParams.SetSp(value);
        }
        public int GetPcHp() {
            return pcParams.hp;
        }
        public int GetPcSp() {
            return pcParams.sp;
        }
        /// <summary>
        /// Uses strict `&gt;`, so ties keep the earlier parameter. If every value is 0 or less, the
        /// result is parameter 0.
        /// </summary>
        public MainParam GetMaxParam(AllCharacterList character) {
            CharacterParams characterParams = GetParams(character);
            int maxNumberMainParam = 0;
            int maxNumber = 0;
            for (int i = 0; i < StaticValues.mainParamNum; i++) {
                if(characterParams.GetMainParamNum((MainParam)i) > maxNumber) {
                    maxNumberMainParam = i;
                    maxNumber = characterParams.GetMainParamNum((MainParam)i);
                }
            }
            return (MainParam)maxNumberMainParam;
        }
        public Skill GetPcSkill(TrainingMenu menu) {
            ActionList action = menu.GetActionList();
            for (int i = 0; i < this.skills.Length; i++) {
                if (this.skills[i].action != action) continue;
                return skills[i];
            }
            return null;
        }
        /// <summary>
        /// Menus that are neither parameter nor skill menus add nothing and return false.
        /// </summary>
        public bool AddTp(TrainingMenu menu, int tp) {
            if (menu.IsParamMenu())
            {
                return AddParamTp(menu, tp);
            }
            else if (menu.IsSkillMenu())
            {
                return AddSkillTp(menu, tp);
            }
            return false;
        }
        /// <summary>
        /// Returns true only on a level-up. For example, TP 8 plus 5 against a requirement of 10
        /// gives 13, so `num` rises and TP resets to 0; the surplus 3 is not kept. Sub-parameters
        /// are then rebuilt from the new main values, with the current HP and SP put back.
        /// </summary>
        public bool AddParamTp(TrainingMenu menu, int tp) {
            
            MainParam mainParam = menu.GetMainParam();
            Param param = pcParams.GetParamClass(mainParam);
            param.tp += tp;
            int requireTp = param.GetRequireTp();
            if (param.tp < requireTp) return false;
            param.num++;
            param.tp = 0;

            int hp = pcParams.GetSubParamNum(SubParam.Hp);
            int sp = pcParams.GetSubParamNum(SubParam.Sp);
            pcParams.ResetSubParams(false);
            pcParams.SetHp(hp);
            pcParams.SetSp(sp);
            return true;
        }
        /// <summary>
        /// Returns false when no skill matches the menu's action. Otherwise, like parameters,
        /// reaching the requirement raises the level by one and drops any surplus TP.
        /// </summary>
        public bool AddSkillTp(TrainingMenu menu, int tp) {
            Skill skill = GetPcSkill(menu);
            if (skill == null) return false;
            skill.tp += tp;
            int requireTp = skill.GetRequireTp();
            if (skill.tp < requireTp) return false;

            skill.level ++;
            skill.tp = 0;
            return true;
            
        }
        /// <summary>
        /// The current level indexes `learnParams`, so the entry for the next learn step is read.
        /// </summary>
        public bool CheckLearnableSkill(TrainingMenu menu) {
            Skill skill = GetPcSkill(menu);
            int learnNum = skill.learnParams[skill.level];
            MainParam param = skill.param;
            int mainParamNum = pcParams.GetMainParamNum(param);
            if (mainParamNum < learnNum) return false;
            return true;
        }
        /// <summary>
        /// Skills at level 3 or higher are skipped. The rest are included once the PC's main
        /// parameter for that skill reaches its required value.
        /// </summary>
        public List<Skill> GetLearnableSkills() {
            List<Skill> learnableSkills = new List<Skill>();
            foreach (var skill in skills) {
                if (skill.level >= 3) continue;
                int requireNum = skill.GetRequireParamNum();
                int mainParamNum = pcParams.GetMainParamNum(skill.param);
                if (mainParamNum < requireNum) continue;
                learnableSkills.Add(skill);
            }
            return learnableSkills;
        }
        public Skill[] GetLearnedSkills() {
            List<Skill> learnedSkills = new List<Skill>();
            foreach (var skill in skills) {
                learnedSkills = AddLearnedSkill(learnedSkills, skill);
            }
            return learnedSkills.ToArray();
        }
        /// <summary>
        /// Adds one copy per level reached, so a level‑2 skill adds copies at levels 1 and 2, and a
        /// level‑0 skill adds none.
        /// </summary>
        List<Skill> AddLearnedSkill(List<Skill> list, Skill skill) {
            if (skill.level == 0) {
                return list;
            }
            int counter = 1;
            while(counter <= skill.level) {
                var learnedSkill = new Skill(skill);
                learnedSkill.level = counter;
                list.Add(learnedSkill);
                counter ++;
            }
            return list;
        }
        /// <summary>
        /// The total is limited to between 0 and the PC's maximum: 90 plus 20 with a maximum of 100
        /// gives 100, and a negative total gives 0.
        /// </summary>
        public int AddExp(int addExp) {
            int maxExp = pcParams.GetMaxExp();
            int allExp = exp + addExp; 
            if (allExp >=  maxExp) allExp = maxExp;
            if (allExp <= 0) allExp = 0;
            this.exp = allExp;
            return exp;
        }
    }
