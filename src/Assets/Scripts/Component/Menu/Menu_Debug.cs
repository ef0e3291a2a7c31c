/*
 * A debug menu that turns button presses into changes of debug flags, player equipment, class,
 * soul, items, skills and battle state, then redraws its labels. OnButtonPressed matches the
 * pressed object by its name. Single buttons toggle or act at once, while ELEZ_ButtonGroup objects
 * read the name of the child that fired (Add, Sub, Win or Lose) to step a value. The picked soul
 * step, item, enemy, area and skill live in static fields, so they outlast one opening of the
 * menu. After each change UpdateStatus rereads all state into the SpriteText fields, and
 * UpdatePlayer or UpdateDog refresh live characters whose stats or looks may have changed.
 */
using UnityEngine;

public class Menu_Debug : ELEZ_Menu
{
    /// <summary>
    /// Returns true when the press is handled here; a name matching nothing falls through to the
    /// base menu at the end. Each toggle reads the current flag, stores its negation and redraws,
    /// so the label's text and color follow the new value.
    /// </summary>
    public override bool OnButtonPressed(ELEZ_ButtonAction iButton)
    {
        if(iButton.name == "HideDebugButton")
        {
            GameDebug.SetHideDebugButton(!GameDebug.IsHideDebugButton());
            UpdateStatus();
            return true;
        }
        if(iButton.name == "DebugMenuBG")
        {
            GameDebug.SetDebugMenuBG(!GameDebug.IsDebugMenuBG());
            UpdateStatus();
            return true;
        }
        if(iButton.name == "DebugRender")
        {
            GameDebug.SetDebugRender(!GameDebug.IsDebugRender());
            UpdateStatus();
            return true;
        }
        if(iButton.name == "UnlockAll")
        {
            GameDebug.SetUnlockAll(!GameDebug.IsUnlockAll());
            UpdateStatus();
            return true;
        }
        if(iButton.name == "BattleDebug")
        {
            GameDebug.SetBattleDebug(!GameDebug.IsBattleDebug());
            UpdateStatus();
            return true;
        }
        if(iButton.name == "CutSkillRecast")
        {
            GameDebug.SetCutSkillRecast(!GameDebug.IsCutSkillRecast());
            UpdateStatus();
            return true;
        }
        if(iButton.name == "AutoAim")
        {
            // Auto-aim also shows on the battle menu, so that menu is refreshed too when
            // GetBattleMenu returns one.
            Game.SetAutoAim(!Game.IsAutoAim());
            UpdateStatus();
            Menu_Battle battle_menu = BattleManager.GetBattleMenu();
            if(battle_menu != null)
                battle_menu.UpdateStatus();
            return true;
        }
        if(iButton.name == "DogAI")
        {
            // Outside a battle there may be no dog; the press still counts as handled even though
            // nothing changes.
            DogController dog = BattleManager.GetDog();
            if(dog != null && dog.GetUnit() != null)
            {
                dog.GetUnit().SetAI(!dog.GetUnit().IsAI());
                UpdateStatus();
            }
            return true;
        }
        if(iButton.name == "DisableAds")
        {
            Game.SetReleaseAd(!Game.IsReleaseAd());
            UpdateStatus();
            return true;
        }
        if(iButton.name == "ResetCreated")
        {
            // Clears the unlocked flag of every blade, grip, mask and robe; the pieces the player
            // has equipped are left as they are.
            foreach(Blade blade in Blades.GetBlades()) blade.SetUnlocked(false);
            foreach(Grip grip in Grips.GetGrips()) grip.SetUnlocked(false);
            foreach(Mask mask in Masks.GetMasks()) mask.SetUnlocked(false);
            foreach(Robe robe in Robes.GetRobes()) robe.SetUnlocked(false);
            UpdateStatus();
            return true;
        }
        if(iButton.name == "EnemyGenerate")
        {
            EnemyManager enemy_manager = BattleManager.GetEnemyManager();
            if(enemy_manager != null)
            {
                // Spawns the enemy picked with the EnemyID group in the area picked with the
                // EnemyArea group; nothing happens when there is no enemy manager.
                enemy_manager.CreateEnemy(sEnemyID,false,sEnemyArea);
                UpdateStatus();
            }
            return true;
        }
        if(iButton.name == "ResetGame")
        {
            // Resets game data, asks for the title scene and closes this menu; no label refresh
            // follows.
            GameData.Reset();
            SceneManager.RequestScene(Game.Scene.TITLE, true);
            Terminate();
            return true;
        }
        if(iButton.name == "QuitGame")
        {
            Application.Quit();
            return true;
        }
        // Each stepper below is an ELEZ_ButtonGroup: its own name picks the value, and its caller
        // (the child button that fired) picks the direction. A caller with any other name changes
        // nothing, but the press still counts as handled.
        ELEZ_ButtonGroup prm_group = iButton as ELEZ_ButtonGroup;
        if(prm_group != null)
        {
            if(prm_group.name == "TimeScale")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    // Steps of 0.1 are kept between 0.1 and 10, so 9.95 plus 0.1 gives 10.0.
                    // Game.UpdateTimeScale then applies the stored value.
                    float prm_value = Mathf.Min(GameDebug.GetTimeScale() + 0.1f, 10.0f);
                    GameDebug.SetTimeScale(prm_value);
                    Game.UpdateTimeScale();
                    UpdateStatus();
                }
                else if(caller.name == "Sub")
                {
                    float prm_value = Mathf.Max(GameDebug.GetTimeScale() - 0.1f, 0.1f);
                    GameDebug.SetTimeScale(prm_value);
                    Game.UpdateTimeScale();
                    UpdateStatus();
                }
                return true;
            }
            if(prm_group.name == "Soul")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    // Adds or removes the current soul step, sSoulAdd, on the local player.
                    Player.GetMyself().AddSoul(sSoulAdd);
                    UpdateStatus();
                }
                else if(caller.name == "Sub")
                {
                    Player.GetMyself().AddSoul(-sSoulAdd);
                    UpdateStatus();
                }
                return true;
            }
            if(prm_group.name == "SoulAdd")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                int prm_step;
                // Finds the largest power of ten not above sSoulAdd, so the step moves the leading
                // digit: 1..9 give 1, 10..99 give 10 and 250 gives 100.
                for(prm_step = 1;sSoulAdd >= prm_step * 10;prm_step *= 10){}
                
                if(caller.name == "Add")
                {
                    // Add raises the leading digit, so 250 becomes 350; the result is capped at
                    // 100000000.
                    sSoulAdd = Mathf.Min(sSoulAdd+prm_step,100000000);
                    UpdateStatus();
                }
                else if(caller.name == "Sub")
                {
                    // At an exact power of ten Sub uses the next smaller step, so 100 becomes 90
                    // rather than 0. At 1 the step becomes 0 and the value stays 1.
                    if(prm_step == sSoulAdd) prm_step /= 10;
                    sSoulAdd = Mathf.Max(sSoulAdd-prm_step,0);
                    UpdateStatus();
                }
                return true;
            }
            if(prm_group.name == "ItemID")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    // Moves sItemID to its neighbour in the Items array. At either end, or when
                    // sItemID is not in the array, no neighbour is found and the ID is kept.
                    Item[] items = Items.GetItems();
                    for(int i = 0;i < items.Length-1;i++)
                    {
                        if(items[i].ID == sItemID)
                        {
                            sItemID = items[i+1].ID;
                            UpdateStatus();
                            break;
                        }
                    }
                }
                else if(caller.name == "Sub")
                {
                    Item[] items = Items.GetItems();
                    for(int i = 1;i < items.Length;i++)
                    {
                        if(items[i].ID == sItemID)
                        {
                            sItemID = items[i-1].ID;
                            UpdateStatus();
                            break;
                        }
                    }
                }
                return true;
            }
            if(prm_group.name == "ItemCount")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    // Changes the owned count of the selected item by one in either direction.
                    Items.GetItem(sItemID).AddPossessCount(1);
                    UpdateStatus();
                }
                else if(caller.name == "Sub")
                {
                    Items.GetItem(sItemID).AddPossessCount(-1);
                    UpdateStatus();
                }
                return true;
            }
            if(prm_group.name == "ClassMax")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    Player player = Player.GetMyself();
                    bool prm_start = false;
                    // Walks the Player.Class values in enum order and skips MAX. prm_start turns
                    // true on the current value, so the next pass sets the following class; at the
                    // last class nothing changes.
                    foreach(Player.Class prm_class in System.Enum.GetValues(typeof(Player.Class)))
                    {
                        if(prm_class == Player.Class.MAX) continue;
                        if(prm_start)
                        {
                            player.SetClassMax(prm_class);
                            UpdatePlayer();
                            UpdateStatus();
                            break;
                        }
                        prm_start = (prm_class == player.GetClassMax());
                    }
                }
                else if(caller.name == "Sub")
                {
                    Player player = Player.GetMyself();
                    // Keeps the value seen just before the current one and sets it. When the
                    // current class is the first value, prm_class_prev still holds its starting
                    // LEVEL_1.
                    Player.Class prm_class_prev = Player.Class.LEVEL_1;
                    foreach(Player.Class prm_class in System.Enum.GetValues(typeof(Player.Class)))
                    {
                        if(prm_class == Player.Class.MAX) continue;
                        if(prm_class == player.GetClassMax())
                        {
                            player.SetClassMax(prm_class_prev);
                            UpdatePlayer();
                            UpdateStatus();
                            break;
                        }
                        prm_class_prev = prm_class;
                    }
                }
                return true;
            }
            if(prm_group.name == "Class")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    Player player = Player.GetMyself();
                    bool prm_start = false;
                    // Same stepping as ClassMax, applied to the class the player is using rather
                    // than its upper limit.
                    foreach(Player.Class prm_class in System.Enum.GetValues(typeof(Player.Class)))
                    {
                        if(prm_class == Player.Class.MAX) continue;
                        if(prm_start)
                        {
                            player.SetClass(prm_class);
                            UpdatePlayer();
                            UpdateStatus();
                            break;
                        }
                        prm_start = (prm_class == player.GetClass());
                    }
                }
                else if(caller.name == "Sub")
                {
                    Player player = Player.GetMyself();
                    Player.Class prm_class_prev = Player.Class.LEVEL_1;
                    foreach(Player.Class prm_class in System.Enum.GetValues(typeof(Player.Class)))
                    {
                        if(prm_class == Player.Class.MAX) continue;
                        if(prm_class == player.GetClass())
                        {
                            player.SetClass(prm_class_prev);
                            UpdatePlayer();
                            UpdateStatus();
                            break;
                        }
                        prm_class_prev = prm_class;
                    }
                }
                return true;
            }
            if(prm_group.name == "Mask")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    Player player = Player.GetMyself();
                    // Equipment is matched by reference against the master array and replaced with
                    // its neighbour; nothing changes at either end. UpdatePlayer then refreshes
                    // every PlayerController so the new piece shows.
                    Mask[] masks = Masks.GetMasks();
                    for(int i = 0;i < masks.Length-1;i++)
                    {
                        if(masks[i] == player.GetMask())
                        {
                            player.SetMask(masks[i+1]);
                            UpdatePlayer();
                            UpdateStatus();
                            break;
                        }
                    }
                }
                else if(caller.name == "Sub")
                {
                    Player player = Player.GetMyself();
                    Mask[] masks = Masks.GetMasks();
                    for(int i = 1;i < masks.Length;i++)
                    {
                        if(masks[i] == player.GetMask())
                        {
                            player.SetMask(masks[i-1]);
                            UpdatePlayer();
                            UpdateStatus();
                            break;
                        }
                    }
                }
                return true;
            }
            if(prm_group.name == "Robe")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    Player player = Player.GetMyself();
                    Robe[] robes = Robes.GetRobes();
                    for(int i = 0;i < robes.Length-1;i++)
                    {
                        if(robes[i] == player.GetRobe())
                        {
                            player.SetRobe(robes[i+1]);
                            UpdatePlayer();
                            UpdateStatus();
                            break;
                        }
                    }
                }
                else if(caller.name == "Sub")
                {
                    Player player = Player.GetMyself();
                    Robe[] robes = Robes.GetRobes();
                    for(int i = 1;i < robes.Length;i++)
                    {
                        if(robes[i] == player.GetRobe())
                        {
                            player.SetRobe(robes[i-1]);
                            UpdatePlayer();
                            UpdateStatus();
                            break;
                        }
                    }
                }
                return true;
            }
            if(prm_group.name == "Grip")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    Player player = Player.GetMyself();
                    // Unlike the other equipment, a grip change also refreshes every
                    // DogController.
                    Grip[] grips = Grips.GetGrips();
                    for(int i = 0;i < grips.Length-1;i++)
                    {
                        if(grips[i] == player.GetGrip())
                        {
                            player.SetGrip(grips[i+1]);
                            UpdatePlayer();
                            UpdateDog();
                            UpdateStatus();
                            break;
                        }
                    }
                }
                else if(caller.name == "Sub")
                {
                    Player player = Player.GetMyself();
                    Grip[] grips = Grips.GetGrips();
                    for(int i = 1;i < grips.Length;i++)
                    {
                        if(grips[i] == player.GetGrip())
                        {
                            player.SetGrip(grips[i-1]);
                            UpdatePlayer();
                            UpdateDog();
                            UpdateStatus();
                            break;
                        }
                    }
                }
                return true;
            }
            if(prm_group.name == "Blade")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    Player player = Player.GetMyself();
                    Blade[] blades = Blades.GetBlades();
                    for(int i = 0;i < blades.Length-1;i++)
                    {
                        if(blades[i] == player.GetBlade())
                        {
                            player.SetBlade(blades[i+1]);
                            UpdatePlayer();
                            UpdateStatus();
                            break;
                        }
                    }
                }
                else if(caller.name == "Sub")
                {
                    Player player = Player.GetMyself();
                    Blade[] blades = Blades.GetBlades();
                    for(int i = 1;i < blades.Length;i++)
                    {
                        if(blades[i] == player.GetBlade())
                        {
                            player.SetBlade(blades[i-1]);
                            UpdatePlayer();
                            UpdateStatus();
                            break;
                        }
                    }
                }
                return true;
            }
            if(prm_group.name == "EnemyArea")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    // The area index has no upper bound here and stops at 0 when decreased.
                    sEnemyArea++;
                    UpdateStatus();
                }
                else if(caller.name == "Sub")
                {
                    sEnemyArea = Mathf.Max(sEnemyArea-1,0);
                    UpdateStatus();
                }
                return true;
            }
            if(prm_group.name == "EnemyID")
            {
                // Steps sEnemyID through the order of the Enemies array; at either end, or when
                // the ID is not found, it is kept.
                Enemy[] enemies = Enemies.GetEnemies();
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    for(int i = 0;i < enemies.Length-1;i++)
                    {
                        if(enemies[i].ID == sEnemyID)
                        {
                            sEnemyID = enemies[i+1].ID;
                            UpdateStatus();
                            break;
                        }
                    }
                }
                else if(caller.name == "Sub")
                {
                    for(int i = 1;i < enemies.Length;i++)
                    {
                        if(enemies[i].ID == sEnemyID)
                        {
                            sEnemyID = enemies[i-1].ID;
                            UpdateStatus();
                            break;
                        }
                    }
                }
                return true;
            }
            if(prm_group.name == "SkillID")
            {
                ELEZ_ButtonAction caller = prm_group.GetCaller();
                if(caller.name == "Add")
                {
                    // SearchSkillID returns 0 at either end of the skill array, and the current ID
                    // is then kept.
                    int id_next = SearchSkillID(sSkillID,1);
                    if(id_next != 0)
                    {
                        sSkillID = id_next;
                        UpdateStatus();
                    }
                }
                else if(caller.name == "Sub")
                {
                    int id_next = SearchSkillID(sSkillID,-1);
                    if(id_next != 0)
                    {
                        sSkillID = id_next;
                        UpdateStatus();
                    }
                }
                return true;
            }
            if(prm_group.name == "SkillLevel")
            {
                // Skills without a record are ignored. After a level change, player and dog units
                // are refreshed as well as the labels.
                Skill skill = Skills.GetSkill(sSkillID);
                if(skill != null)
                {
                    ELEZ_ButtonAction caller = prm_group.GetCaller();
                    if(caller.name == "Add")
                    {
                        skill.AddLevel(1);
                        UpdatePlayer();
                        UpdateDog();
                        UpdateStatus();
                    }
                    else if(caller.name == "Sub")
                    {
                        skill.AddLevel(-1);
                        UpdatePlayer();
                        UpdateDog();
                        UpdateStatus();
                    }
                }
                return true;
            }
            if(prm_group.name == "ForceBattle")
            {
                // Acts only during a battle: Win calls Victory, and Lose opens the revive menu.
                if(BattleManager.IsBattle())
                {
                    ELEZ_ButtonAction caller = prm_group.GetCaller();
                    if(caller.name == "Win")
                    {
                        BattleManager.Victory();
                        UpdateStatus();
                    }
                    else if(caller.name == "Lose")
                    {
                        BattleManager.BootReviveMenu();
                        UpdateStatus();
                    }
                }
                return true;
            }
            // Slot groups are named SkillSlot[0], SkillSlot[1] and so on up to SKILL_SLOT_MAX - 1;
            // the loop builds each name and compares it with the group's name.
            for(int i = 0;i < Player.SKILL_SLOT_MAX;i++)
            {
                string prm_group_name = string.Format("SkillSlot[{0}]",i);
                if(prm_group.name == prm_group_name)
                {
                    Player player = Player.GetMyself();
                    ELEZ_ButtonAction caller = prm_group.GetCaller();
                    if(caller.name == "Add")
                    {
                        int id = player.GetSkillID(i);
                        // An empty slot (ID 0) starts the search at the first skill itself, and a
                        // filled slot starts at the skill after its current one. The walk skips
                        // skills that are not ACTIVE and leaves the slot unchanged when no ACTIVE
                        // skill follows.
                        int id_cur = (id != 0 ? SearchSkillID(id,1) : Skills.GetSkills()[0].ID);
                        for(;id_cur != 0;id_cur = SearchSkillID(id_cur,1))
                        {
                            Skill prm_skill = Skills.GetSkill(id_cur);
                            if(prm_skill.Type == SkillType.ACTIVE)
                            {
                                player.SetSkill(i,prm_skill);
                                break;
                            }
                        }
                        UpdateStatus();
                    }
                    else if(caller.name == "Sub")
                    {
                        // Sub walks back from the skill before the current one to the nearest
                        // ACTIVE skill. When there is none the walk ends at 0, and 0 is written to
                        // the slot.
                        int id = SearchSkillID(player.GetSkillID(i),-1);
                        for(;id != 0;id = SearchSkillID(id,-1))
                        {
                            Skill prm_skill = Skills.GetSkill(id);
                            if(prm_skill.Type == SkillType.ACTIVE) break;
                        }
                        player.SetSkillID(i,id);
                        UpdateStatus();
                    }
                    return true;
                }
            }
        }
        // Anything not matched above, including groups with unknown names, goes to the base menu.
        return base.OnButtonPressed(iButton);
    }
    
    /// <summary>
    /// Returns the ID that sits iStep places from iID in the Skills array, or 0 when iID is missing
    /// or the target index is out of range. For example, with IDs {3,5,9}, (5,1) gives 9 and (9,1)
    /// gives 0.
    /// </summary>
    private int SearchSkillID(int iID,int iStep)
    {
        Skill[] skills = Skills.GetSkills();
        for(int i = 0;i < skills.Length;i++)
        {
            if(skills[i].ID == iID)
            {
                int prm_idx = i + iStep;
                if(0 <= prm_idx && prm_idx < skills.Length)
                    return skills[prm_idx].ID;
                break;
            }
        }
        return 0;
    }
    
    /// <summary>
    /// Refreshes every PlayerController in the scene: recomputes its unit's status and calls Revert
    /// on its builder. The equipment, class and skill steppers call this after each change.
    /// </summary>
    private void UpdatePlayer()
    {
        PlayerController[] players = FindObjectsOfType(typeof(PlayerController)) as PlayerController[];
        foreach(PlayerController player in players)
        {
            player.GetUnit().UpdateStatus();
            player.GetBuilder().Revert();
        }
    }
    
    /// <summary>
    /// Refreshes every DogController in the scene: recomputes its unit's status and rebuilds its
    /// model.
    /// </summary>
    private void UpdateDog()
    {
        DogController[] instances = FindObjectsOfType(typeof(DogController)) as DogController[];
        foreach(DogController instance in instances)
        {
            instance.GetUnit().UpdateStatus();
            instance.UpdateModel();
        }
    }
    
    /// <summary>
    /// Rewrites every label from current state. It needs the local player and the records for
    /// sItemID and sSkillID, because their results are used without null checks. While sIsUpdating
    /// is set, a new call returns at once.
    /// </summary>
    private void UpdateStatus()
    {
        if(sIsUpdating) return;
        
        sIsUpdating = true;
        Player player = Player.GetMyself();
        Item item = Items.GetItem(sItemID);
        HideDebugButton.Text = GameDebug.IsHideDebugButton().ToString();
        DebugMenuBG.Text = GameDebug.IsDebugMenuBG().ToString();
        DebugRender.Text = GameDebug.IsDebugRender().ToString();
        TimeScale.Text = GameDebug.GetTimeScale().ToString();
        UnlockAll.Text = GameDebug.IsUnlockAll().ToString();
        BattleDebug.Text = GameDebug.IsBattleDebug().ToString();
        CutSkillRecast.Text = GameDebug.IsCutSkillRecast().ToString();
        Soul.Text = player.GetSoul().ToString();
        SoulAdd.Text = sSoulAdd.ToString();
        // IDs are zero-padded to three digits, so 7 shows as [007].
        ItemID.Text = string.Format("[{0:000}]\n{1}",item.ID,item.Name);
        ItemCount.Text = item.GetPossessCount().ToString();
        ClassMax.Text = player.GetClassMax().ToString();
        Class.Text = player.GetClass().ToString();
        Mask.Text = string.Format("[{0:000}]",player.GetMask().ID);
        Robe.Text = string.Format("[{0:000}]",player.GetRobe().ID);
        Grip.Text = string.Format("[{0:000}]",player.GetGrip().ID);
        Blade.Text = string.Format("[{0:000}]",player.GetBlade().ID);
        EnemyArea.Text = string.Format("[{0:000}]",sEnemyArea);
        EnemyID.Text = string.Format("[{0:000}]",sEnemyID);
        SkillID.Text = string.Format("[{0:000}]\n{1}",sSkillID,Skills.GetSkill(sSkillID).Name);
        SkillLevel.Text = Skills.GetSkill(sSkillID).GetLevel().ToString();
        AutoAim.Text = Game.IsAutoAim().ToString();
        DisableAds.Text = Game.IsReleaseAd().ToString();
        for(int i = 0;i < Player.SKILL_SLOT_MAX;i++)
        {
            Skill prm_skill = player.GetSkill(i);
            // An empty slot shows [000] over null.
            SkillSlots[i].Text = (prm_skill != null ? string.Format("[{0:000}]\n{1}",prm_skill.ID,prm_skill.Name) : "[000]\nnull");
        }
        
        Color col_active = Color.gray;
        // Multiplying a Color also scales its alpha, which would give 0.5, so alpha is set back to
        // 1 and only the darker tint remains.
        Color col_deactive = Color.gray * 0.5f;
        col_deactive.a = 1.0f;
        HideDebugButton.SetColor(GameDebug.IsHideDebugButton() ? col_active : col_deactive);
        DebugMenuBG.SetColor(GameDebug.IsDebugMenuBG() ? col_active : col_deactive);
        DebugRender.SetColor(GameDebug.IsDebugRender() ? col_active : col_deactive);
        UnlockAll.SetColor(GameDebug.IsUnlockAll() ? col_active : col_deactive);
        BattleDebug.SetColor(GameDebug.IsBattleDebug() ? col_active : col_deactive);
        CutSkillRecast.SetColor(GameDebug.IsCutSkillRecast() ? col_active : col_deactive);
        AutoAim.SetColor(Game.IsAutoAim() ? col_active : col_deactive);
        DisableAds.SetColor(Game.IsReleaseAd() ? col_active : col_deactive);
        // The dog AI switch and the forced win/lose controls are visible only during a battle.
        DogAI.SetActiveRecursively(BattleManager.IsBattle());
        ForceBattle.SetActiveRecursively(BattleManager.IsBattle());
        DogController dog = BattleManager.GetDog();
        UnitDog unit_dog = (dog != null ? dog.GetUnit() : null);
        // With no dog unit, the AI label keeps the text it had.
        if(unit_dog != null)
        {
            DogAIValue.Text = unit_dog.IsAI().ToString();
            DogAIValue.SetColor(unit_dog.IsAI() ? col_active : col_deactive);
        }
        // UI_Manager.UpdateStatusAll runs while sIsUpdating is still true, so any UpdateStatus
        // call reached from it returns at once.
        UI_Manager.UpdateStatusAll();
        Background.enabled = GameDebug.IsDebugMenuBG();
        sIsUpdating = false;
    }
    
    public UI_PagingList PageList;
    public UI_ScrollListItem[] Pages;
    public Renderer Background;
    public SpriteText HideDebugButton;
    public SpriteText DebugMenuBG;
    public SpriteText DebugRender;
    public SpriteText TimeScale;
    public SpriteText UnlockAll;
    public SpriteText BattleDebug;
    public SpriteText CutSkillRecast;
    public SpriteText Soul;
    public SpriteText SoulAdd;
    public SpriteText ItemID;
    public SpriteText ItemCount;
    public SpriteText ClassMax;
    public SpriteText Class;
    public SpriteText Mask;
    public SpriteText Robe;
    public SpriteText Grip;
    public SpriteText Blade;
    public SpriteText AutoAim;
    public SpriteText EnemyArea;
    public SpriteText EnemyID;
    public SpriteText DogAIValue;
    public SpriteText SkillID;
    public SpriteText SkillLevel;
    public SpriteText[] SkillSlots;
    public SpriteText DisableAds;
    public GameObject DogAI;
    public GameObject ForceBattle;
    /// <summary>
    /// These selections are static, so they outlast this menu being closed and reopened; all start
    /// at 1.
    /// </summary>
    private static int sSoulAdd = 1;
    private static int sItemID = 1;
    private static int sEnemyArea = 1;
    private static int sEnemyID = 1;
    private static int sSkillID = 1;
    private static bool sIsUpdating = false;
    
    /// <summary>
    /// Back does not use the base menu's handling; it goes to GameDebug.TerminateDebugMenu.
    /// </summary>
    protected override void OnBack()
    {
        GameDebug.TerminateDebugMenu();
    }
    
    protected override void BringIn(GameObject resume_object)
    {
        base.BringIn(resume_object);
        // The paging list is rebuilt from the Pages array each time the menu is shown, and then
        // every label is filled.
        PageList.ClearItems(false);
        foreach(UI_ScrollListItem page in Pages) PageList.AddItem(page);
        UpdateStatus();
    }
    
    
}
