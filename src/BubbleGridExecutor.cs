/*
 * Resolves what happens to the grid after a shot lands or a special effect fires. It walks
 * connected bubbles breadth-first over the matrix's adjacency results, removes them, drops bubbles
 * that no longer link to the top row, adds to the score and checks for a win or a loss. Every walk
 * reuses the same cached lists and queue, and each entry point clears them first, so one walk's
 * results are gone as soon as another walk starts. The class is plain, so its coroutines run on a
 * helper component. Each flow ends by asking the mover to update its position.
 */
using System.Collections.Generic;
using UnityEngine;
using static Utils;
using System.Collections;

public class BubbleGridExecutor {

    /// <summary>
    /// Creates the executor up front, and Build hands back that same object, so InitInfo can still
    /// fill in the matrix and mover after Build has been called; both must be set before any other
    /// method runs.
    /// </summary>
    public class Builder {

        private BubbleGridExecutor executor;

        public Builder() {
            this.executor = new BubbleGridExecutor();
        }

        public BubbleGridExecutor.Builder InitInfo(BubbleGridManager manager) {
            this.executor.matrix = manager.matrix;
            this.executor.mover = manager.mover;
            return this;
        }

        public BubbleGridExecutor Build() {
            return this.executor;
        }

    }

    /// <summary>
    /// Empty component that exists only so this plain class can call StartCoroutine; the
    /// constructor attaches it to a new GameObject.
    /// </summary>
    private class EffectHelper : MonoBehaviour {
        
    }

    private EffectHelper effectHelper;
    /// <summary>
    /// Visited set for the breadth-first walks, and the list of neighbours that Explosion hands to
    /// the effect coroutine.
    /// </summary>
    private List<Bubble> cacheBubbleList;
    /// <summary>
    /// Result list: the explosion chain in Explosion, and the bubbles that will fall in
    /// SweepFloatBubbles.
    /// </summary>
    private List<Bubble> anotherCacheBubbleList = null;
    private Queue<Bubble> cacheBubbleQueue;
    /// <summary>
    /// Filled only by ClearGridFrom, with distinct indices of neighbours whose swipeId differs from
    /// the matched group.
    /// </summary>
    private List<int> cacheBubbleIndexList;
    private BubbleGridMatrix matrix;
    private BubbleGridMover mover;

    /// <summary>
    /// Only the explosion coroutine sets this, from its start until its wait ends;
    /// BubbleGridManager.isReadyForNextShot reads it to hold back the next shot. The magic and bolt
    /// effects leave it unchanged.
    /// </summary>
    public bool IsDisplayEffect { get; private set; }

    public BubbleGridExecutor() {
        // marked that: sometimes we have to using more than 40 to caching all bubbles
        // but: we just reccomend that 30 is enough for a normal mode.
        this.cacheBubbleList = new List<Bubble>(40);
        this.anotherCacheBubbleList = new List<Bubble>(40);
        this.cacheBubbleQueue = new Queue<Bubble>(30);
        this.cacheBubbleIndexList = new List<int>(15);

        // Each constructed executor adds one more helper GameObject to the scene.
        GameObject obj = new GameObject("__EffectHelper__");
        this.effectHelper = obj.AddComponent<EffectHelper>();
    }

    /// <summary>
    /// Explosion the target bubble
    /// </summary>
    /// <param name="bubble">the target bubble need to explosion</param>
    public void Explosion(Bubble bubble) {
        // An index of -1 means the bubble is not in the matrix, and such a call does nothing.
        int index = matrix.GetBubbleIndex(bubble);
        if (index != -1) Explosion(index);
    }
    
    /// <summary>
    /// Explosion the bubble at a specified index
    /// </summary>
    /// <param name="index">the index of grid that we explosion</param>
    public void Explosion(int index) {
        this.cacheBubbleList.Clear(); // mã hóa tất cả bubble có thể quét qua trong matrix
        this.cacheBubbleQueue.Clear(); // xử lý việc check ngoài rìa
        this.anotherCacheBubbleList.Clear(); // thể hiện animation

        // add the target bubble to the anotherCacheBubbleList
        GridCastResult[] results = matrix.GetAllBubblesAdjacient(index, true);
        // The target is put first in the chain so it gets a bomb effect, whatever the adjacency
        // call with true returns.
        this.anotherCacheBubbleList.Add(matrix.GetBubbleAt(index));

        Bubble b;
        // Each valid neighbour seeds both the visited list and the frontier queue.
        for (int i=0; i<results.Length; i++) {
            if (results[i].isValid) {
                b = matrix.GetBubbleAt(results[i].index);
                this.cacheBubbleList.Add(b);
                this.cacheBubbleQueue.Enqueue(b);
            }
        }

        Bubble other;
        int otherIndex;

        // Only bubbles whose behaviour can invoke an explosion pass it on; the others are
        // collected for removal but not expanded. For example, in a bomb–bomb–plain row, the plain
        // bubble is reached through the second bomb, and its own neighbours are never visited.
        do {
            other = this.cacheBubbleQueue.Dequeue();
            
            if (other.behaviour.CanInvokeExplosion()) {
                // add other bubble to the 
                this.anotherCacheBubbleList.Add(other);

                // bring bubble on the target
                otherIndex = matrix.GetBubbleIndex(other);
                // find all other bubbles adjacients and break out the loop
                results = matrix.GetAllBubblesAdjacient(otherIndex, false);
                for (int i=0; i<results.Length; i++) {
                    if (results[i].isValid) {
                        b = matrix.GetBubbleAt(results[i].index);
                        // The visited check keeps a bubble from being queued twice, so the loop
                        // ends once the reachable set is used up.
                        if (!this.cacheBubbleList.Contains(b)) {
                            this.cacheBubbleList.Add(b);
                            this.cacheBubbleQueue.Enqueue(b);
                        }
                    }
                }
            }
        } while (this.cacheBubbleQueue.Count > 0);
        
        // display few animations
        this.Effect_Explosion(this.anotherCacheBubbleList, this.cacheBubbleList);
    }

    #region Bubble Effect

    // Visual Effect
    public void Effect_Explosion(List<Bubble> bubbleListChain, List<Bubble> allBubbleAdjacients) {
        // StartCoroutine runs the body right away up to its first yield. Removal, sweeping and
        // scoring are therefore done before this returns; only the wait and the reset come later.
        this.effectHelper.StartCoroutine(this.Explosion(bubbleListChain, allBubbleAdjacients));
    }

    private IEnumerator Explosion(List<Bubble> bubbleListChain, List<Bubble> allBubbleAdjacients) {
        // have to break off the process
        IngameVisualDictionary visual = VisualSystem.GetVisualEffectDict<IngameVisualDictionary>();

        this.IsDisplayEffect = true;

        // show animation
        for (int i=0; i<bubbleListChain.Count; i++) {
            // One bomb effect is spawned per chain member: the target plus each bubble that passed
            // the explosion on.
            visual.GetEffect<BombVisualEffect>("bomb").Spawn(bubbleListChain[i].transform.position);
        }

        // The count is read here because the list passed in is this executor's own cache, and
        // SweepFloatBubbles below clears it.
        int count = allBubbleAdjacients.Count;

        // not using coroutine, just display and remove it first
        for (int i=0; i<allBubbleAdjacients.Count; i++) {
            // Special bubbles spawn their bird and change sprite before they are removed.
            if (allBubbleAdjacients[i].behaviour.IsSpecial()) {
                this.SpawnBirdAt(allBubbleAdjacients[i]);
            }
            matrix.RemoveAndSweep(allBubbleAdjacients[i]);
        }

        // count how many bubbles removed to update the score
        count += SweepFloatBubbles();

        // The score gets the exploded bubbles plus the fallen ones; for example, 5 removed and 3
        // fallen gives 8.
        GameSystem.Gameplay.gameSession.UpdateScore(count);
        UISystem.GetPanel<PanelGameplay>().UpdateScore();

        yield return Utils.Yielder.GetTimeYielder(Utils.Constant.ANIM_TIME_BUBBLE_EXPLOSION_EFFECT);

        this.IsDisplayEffect = false;
        // Runs only after the effect wait, so the grid repositions once the animation has played.
        this.mover.UpdatePosition(false);
    }

    public void Effect_Magic(Bubble b, int swipeId) {
        this.effectHelper.StartCoroutine(SpecialEffect_Magic(b, swipeId));
    }

    /// <summary>
    /// The source bubble is removed first, so the swipeId scan never targets it, but its position
    /// is still used as the origin of each bolt. Bolts fly for 90% of the effect time, so they land
    /// before the matched bubbles are removed after the full wait.
    /// </summary>
    private IEnumerator SpecialEffect_Magic(Bubble b, int swipeId) {
        float effectTime = Utils.Constant.ANIM_TIME_BUBBLE_MAGIC_EFFECT;
        float targetTime = effectTime * 0.9f;

        this.matrix.RemoveAndSweep(b);

        IngameVisualDictionary visual = VisualSystem.GetVisualEffectDict<IngameVisualDictionary>();
        // Effect mode stays on from the first bolt until the matched bubbles are gone.
        visual.ToggleEffectMode(true);
        Bubble temp;
        
        // Null entries in bubbleList are empty grid cells and are skipped.
        for (int i=0; i<matrix.bubbleList.Count; i++) {
            temp = matrix.GetBubbleAt(i);
            if (temp != null && temp.swipeId == swipeId) {
                MagicVisualEffect bolt = visual.GetEffect<MagicVisualEffect>("magic");
                bolt.Spawn(b.transform.position);
                bolt.SetTarget(temp, matrix.GetBubblePosition(temp), targetTime);
            }
        }

        yield return Utils.Yielder.GetTimeYielder(effectTime);

        // Starts at 1 so the removed source bubble is scored too.
        int bubbleCount = 1; // count the cat

        // remove all bubble has same swipe id with the bubble
        for (int i=0; i<matrix.bubbleList.Count; i++) {
            temp = matrix.GetBubbleAt(i);
            if (temp != null && temp.swipeId == swipeId) {
                // Same bird-and-sprite handling as SpawnBirdAt, done inline.
                if (temp.behaviour.IsSpecial()) {
                    UISystem.GetPanel<PanelGameplay>().SpawnBird(temp.transform.position);
                    temp.ChangeSprite(temp.swipeId);
                }

                this.matrix.RemoveAndSweep(temp);
                bubbleCount += 1;
            }
        }

        visual.ToggleEffectMode(false);

        // The fallen bubbles add to the score before the mover repositions.
        bubbleCount += SweepFloatBubbles();
        GameSystem.Gameplay.gameSession.UpdateScore(bubbleCount);
        UISystem.GetPanel<PanelGameplay>().UpdateScore();
        this.mover.UpdatePosition(false);
    }
    
    public void Effect_Bolt(Bubble b) {
        this.effectHelper.StartCoroutine(SpecialEffect_Bolt(b));
    }

    /// <summary>
    /// Clears the whole row that contains b. The bolt effect times out at 90% of the effect time;
    /// the row is cleared after 20% of it, and the sweep runs after the remaining 80%.
    /// </summary>
    private IEnumerator SpecialEffect_Bolt(Bubble b) {
        float effectTime = Utils.Constant.ANIM_TIME_BUBBLE_BOLT_EFFECT;

        IngameVisualDictionary visual = VisualSystem.GetVisualEffectDict<IngameVisualDictionary>();
        visual.ToggleEffectMode(true);

        BoltVisualEffect bolt = visual.GetEffect<BoltVisualEffect>("bolt");
        bolt.Spawn(b.transform.position);
        bolt.SetTimeOut(effectTime * 0.9f);
        yield return Utils.Yielder.GetTimeYielder(0.2f * effectTime);
        // The row comes from integer division; with GridWidth 10, index 23 gives row 2, and cells
        // 20 to 29 are scanned.
        int y = matrix.GetBubbleIndex(b) / matrix.GridWidth;
        int count = 0;

        for (int x=0; x<matrix.GridWidth; x++) {
            Bubble temp = this.matrix.GetBubbleAt(x, y);
            if (temp != null) {
                // Explosive bubbles start their own Explosion, which scores its own chain. Here
                // each non-empty cell adds just one to count.
                if (temp.behaviour.CanInvokeExplosion()) {
                    this.Explosion(temp);
                } else {
                    if (temp.behaviour.IsSpecial()) {
                        this.SpawnBirdAt(temp);
                    }
                    this.matrix.RemoveAndSweep(temp);
                }
                count += 1;
            }
        }

        // Effect mode is turned off before the second wait, while the bolt effect may still be
        // timing out.
        visual.ToggleEffectMode(false);

        yield return Utils.Yielder.GetTimeYielder(0.8f * effectTime);

        count += SweepFloatBubbles();
        GameSystem.Gameplay.gameSession.UpdateScore(count);
        UISystem.GetPanel<PanelGameplay>().UpdateScore();
        this.mover.UpdatePosition(false);
    }

    private void SpawnBirdAt(int index) {
        SpawnBirdAt(this.matrix.GetBubbleAt(index));
    }

    /// <summary>
    /// Null is ignored; otherwise a bird spawns at the bubble's position and the bubble's sprite is
    /// reset from its swipeId.
    /// </summary>
    private void SpawnBirdAt(Bubble bubble) {
        if (bubble == null) return;
        UISystem.GetPanel<PanelGameplay>().SpawnBird(bubble.transform.position);
        bubble.ChangeSprite(bubble.swipeId);
    }

    #endregion

    public void ClearAllBubbleSameWith(Bubble target) {
        ClearAllBubbleWithSwipeId(target.swipeId);
    }

    /// <summary>
    /// Removes every bubble with the given swipeId, then drops floaters. The sweep's count is
    /// discarded and the score is not updated here.
    /// </summary>
    public void ClearAllBubbleWithSwipeId(int swipeId) {
        Bubble temp;
        for (int i=0; i<this.matrix.bubbleList.Count; i++) {
            temp = matrix.GetBubbleAt(i);
            if (temp != null && temp.swipeId == swipeId) {
                matrix.RemoveAndSweep(temp);
            }
        }
        this.SweepFloatBubbles();
    }

    /// <summary>
    /// Finds and drops bubbles that are cut off from the top row, and returns how many fell. Step 1
    /// walks from the top row; every other bubble starts as a candidate and is struck off once it
    /// is reached. Steps 2 and 3 move some candidates that CanHelpOtherFloat out of the falling
    /// list. Step 4 drops whatever is left. It always ends with a game-condition check.
    /// </summary>
    public int SweepFloatBubbles() {

        #region //Float Bubble Sweep Step 1

        // get all bubbles are connected with the ceiling
        this.cacheBubbleList.Clear();
        this.cacheBubbleQueue.Clear();
        this.anotherCacheBubbleList.Clear();

        Bubble temp;
        Bubble current;

        // The first GridWidth slots are the top row, which acts as the ceiling.
        for (int i=0; i<matrix.GridWidth; i++) {
            temp = this.matrix.GetBubbleAt(i);
            if (matrix.GetBubbleAt(i) != null) {
                this.cacheBubbleList.Add(temp);
                this.cacheBubbleQueue.Enqueue(temp);
            }
        }
        // Every occupied cell below the top row starts out as a candidate to fall.
        for (int i=matrix.GridWidth; i<matrix.bubbleList.Count; i++) {
            temp = this.matrix.GetBubbleAt(i);
            if (temp != null) {
                this.anotherCacheBubbleList.Add(temp);
            }
        }

        int index;
        GridCastResult[] results;

        // Guards the walk, since Dequeue on an empty queue throws InvalidOperationException.
        if (this.cacheBubbleQueue.Count > 0) {
            do {
                current = this.cacheBubbleQueue.Dequeue();
                index = matrix.GetBubbleIndex(current);

                // find all other bubbles adjacients and break out the loop
                results = matrix.GetAllBubblesAdjacient(index, false);
                for (int i=0; i<results.Length; i++) {
                    if (results[i].index != -1) {
                        temp = matrix.GetBubbleAt(results[i].index);                        
                        if (!this.cacheBubbleList.Contains(temp)) {
                            this.cacheBubbleList.Add(temp);
                            this.cacheBubbleQueue.Enqueue(temp);
                            // A bubble reached from the ceiling stays up, so it leaves the falling
                            // list.
                            this.anotherCacheBubbleList.Remove(temp);
                        }
                    }
                }
            } while (this.cacheBubbleQueue.Count > 0);
        }
        
        #endregion

        #region // BOMB STEP 2: get all circle bubbles need to remove (with another cache bubble list)
        // In this step, we need to get all circle bubbles need to remove \
        // Bubbles still can use to sweep other bubbles will not added to list
        this.cacheBubbleList.Clear(); // this list just using to cache some bubbles are fall this time

        // Candidates are checked in list order, so one bubble chosen here can cause a later
        // neighbour to be chosen too through the Contains check.
        for (int i=0; i<this.anotherCacheBubbleList.Count; i++) {
            if (this.anotherCacheBubbleList[i].behaviour.CanHelpOtherFloat()) {
                bool flagCheck = false;
                index = matrix.GetBubbleIndex(this.anotherCacheBubbleList[i]);
                results = matrix.GetAllBubblesAdjacient(index, false);

                // check if this bubble have another bubble in non-sweep with can raise bool flag
                for (int j=0; j<results.Length; j++) {
                    //NOTE:  This condition can called error, if: 
                    // results[j].index is wrong
                    if (results[j].isValid) {
                        temp = matrix.GetBubbleAt(results[j].index);                        
                        // Picks the candidate if any valid neighbour either cannot help other
                        // bubbles float or was already picked in this step.
                        if (!temp.behaviour.CanHelpOtherFloat() || this.cacheBubbleList.Contains(temp)) {
                            flagCheck = true;
                            break;
                        }
                    }
                }

                if (flagCheck) {
                    this.cacheBubbleList.Add(this.anotherCacheBubbleList[i]);
                    // After RemoveAt, the next element shifts into slot i, so i-- keeps it from
                    // being skipped.
                    this.anotherCacheBubbleList.RemoveAt(i);
                    i--; // because delete element of list into callback
                }
            }
        }
        #endregion

        #region // BOMB STEP 3: going round by round until all bubbles not helpful need to remove
        
        // The queue is empty here because step 1 drained it.
        if (this.cacheBubbleList.Count > 0) {
            for (int i=0; i<this.cacheBubbleList.Count; i++) {
                this.cacheBubbleQueue.Enqueue(this.cacheBubbleList[i]);
            }

            do {
                // Stays true only when the adjacency call returns no neighbour slot with an index
                // other than -1.
                bool flag = true;
                current = this.cacheBubbleQueue.Dequeue();
                index = matrix.GetBubbleIndex(current);

                // find all other bubbles adjacients and break out the loop
                results = matrix.GetAllBubblesAdjacient(index, false);
                for (int i=0; i<results.Length; i++) {
                    if (results[i].index != -1) {
                        flag = false;
                        temp = matrix.GetBubbleAt(results[i].index);                        
                        if (!this.cacheBubbleList.Contains(temp)) {
                            this.cacheBubbleList.Add(temp);
                            this.anotherCacheBubbleList.Remove(temp);
                            this.cacheBubbleQueue.Enqueue(temp);
                        }
                    }
                }

                // A picked bubble with no neighbours at all goes back into the falling list.
                if (flag) this.anotherCacheBubbleList.Add(current);
            } while (this.cacheBubbleQueue.Count > 0);
        }

        #endregion

        #region // BOMB STEP 4: Call all bubble to falls
        for (int i=0; i<this.anotherCacheBubbleList.Count; i++) {
            // Plain Remove is used here, not RemoveAndSweep, and then the bubble's own Fall is
            // called.
            this.matrix.Remove(this.anotherCacheBubbleList[i]);
            this.anotherCacheBubbleList[i].Fall();
            if (this.anotherCacheBubbleList[i].behaviour.IsSpecial()) {
                this.SpawnBirdAt(this.anotherCacheBubbleList[i]);
            }
        }
        #endregion

        // Because every sweep ends here, every clearing path checks for a win or a loss.
        CheckingGameCondition();
        return anotherCacheBubbleList.Count;
    }

    /// <summary>
    /// Runs after a shot bubble is placed. It walks out from bubbleFrom through neighbours that
    /// share its swipeId. A group of three or more (Count &gt; 2) is removed, and its differently
    /// coloured neighbours get the explosion-mark reaction. A smaller group, or a bubble that
    /// cannot be marked, makes its direct neighbours run their collide reaction instead. When
    /// nothing was removed and nothing fell, a miss sound plays.
    /// </summary>
    public void ClearGridFrom(Bubble bubbleFrom) {

        this.cacheBubbleList.Clear();
        this.cacheBubbleQueue.Clear();
        GridCastResult[] results;
        int index;
        int count = 0;

        #region // Process Bubble Gird Target

        // Get all hieghtlight bubbles are same with swipe id
        if (bubbleFrom.behaviour.CanBeMarkAsClearableByManager()) {

            int swipeId = bubbleFrom.swipeId;
            this.cacheBubbleList.Add(bubbleFrom);
            this.cacheBubbleQueue.Enqueue(bubbleFrom);

            Bubble current;

            do {
                current = this.cacheBubbleQueue.Dequeue();
                index = matrix.GetBubbleIndex(current);

                // find all other bubbles adjacients and break out the loop
                results = matrix.GetAllBubblesAdjacient(index, false);
                for (int i=0; i<results.Length; i++) {
                    if (results[i].index != -1) {
                        current = this.matrix.GetBubbleAt(results[i].index);
                        if (current.swipeId == swipeId && !this.cacheBubbleList.Contains(current)) {
                            this.cacheBubbleList.Add(current);
                            this.cacheBubbleQueue.Enqueue(current);
                        }
                    }
                }
            } while (this.cacheBubbleQueue.Count > 0);

            // Process marked bubbles
            if (cacheBubbleList.Count > 2) {
                this.cacheBubbleIndexList.Clear();

                for (int i=0; i<cacheBubbleList.Count; i++) {
                    results = matrix.GetAllBubblesAdjacient(matrix.GetBubbleIndex(cacheBubbleList[i]), false);
                    for (int j=0; j<results.Length; j++) {
                        if (results[j].index != -1) {
                            current = this.matrix.GetBubbleAt(results[j].index);
                            // Neighbours are gathered before the call that removes this bubble.
                            // Only indices holding a different swipeId are kept, each one once.
                            if (current.swipeId != swipeId && !this.cacheBubbleIndexList.Contains(results[j].index)) {
                                this.cacheBubbleIndexList.Add(results[j].index);
                            }
                        }
                    }
                    this.matrix.RemoveAndSweep(cacheBubbleList[i]);
                    if (this.cacheBubbleList[i].behaviour.IsSpecial()) {
                        UISystem.GetPanel<PanelGameplay>().SpawnBird(this.cacheBubbleList[i].transform.position);
                    }
                }

                count += cacheBubbleList.Count;
                // The matched swipeId is passed on as the type that marked neighbours react to.
                ProcBubbleExplosionChain(cacheBubbleIndexList, swipeId);
                this.mover.SetWaitTime(Constant.ANIM_TIME_BUBBLE_EXPLODE);
            }
            else {
                // One or two matching bubbles: nothing is removed, and the neighbours only get the
                // collide reaction.
                ProcBubbleCollideChain(bubbleFrom);
            }

        }
        else {
            ProcBubbleCollideChain(bubbleFrom);
        }

        #endregion

        // automaticlly remove bubbles not conntected with ceiling
        count += SweepFloatBubbles();
        GameSystem.Gameplay.gameSession.UpdateScore(count);
        UISystem.GetPanel<PanelGameplay>().UpdateScore();

        // Zero means no bubble was removed and none fell, so the shot counts as a miss.
        if (count <= 0) {
            GameSystem.Gameplay.Get<RotateBubbleObject>().SetActive(true);
            SoundSystem.soundEffects.PlaySoundEffect("bbmiss");
        }

        this.mover.UpdatePosition(false);
    }

    /// <summary>
    /// Skips indices that have since become empty, and bubbles whose behaviour cannot change.
    /// </summary>
    private void ProcBubbleExplosionChain(List<int> adjacientExplosionBubbleIndexList, int type) {
        Bubble temp;
        for (int i=0; i<adjacientExplosionBubbleIndexList.Count; i++) { // run to get all bubbles explosion
            temp = matrix.GetBubbleAt(adjacientExplosionBubbleIndexList[i]);
            if (temp != null && temp.behaviour.CanChangeSelfBehaviourWhenExplosionMark()) {
                temp.behaviour.ChangeSelfBehaviourWhenExplosionMark(temp, type);
            }
        }
    }

    private void ProcBubbleCollideChain(Bubble b) {
        int index = matrix.GetBubbleIndex(b);

        GridCastResult[] results = matrix.GetAllBubblesAdjacient(index, false);
        Bubble temp;
        for (int i=0; i<results.Length; i++) {
            if (results[i].index != -1) {
                temp = matrix.GetBubbleAt(results[i].index);
                // Each occupied neighbour decides on its own whether to react to the bubble that
                // hit it.
                if (temp.behaviour.CanChangeSelfBehaviourWhenCollide()) { 
                    temp.behaviour.ChangeSelfBehaviourWhenCollide(temp, b);
                }
            }
        }
    }

    #region GameCondition
    /// <summary>
    /// When the matrix reports IsGameOver, the win path runs. Otherwise an empty cannon ends the
    /// session as a loss, and a loaded cannon spawns its next bubble.
    /// </summary>
    public void CheckingGameCondition() {
        if (!this.matrix.IsGameOver()) {
            // check if we currently have any bullet
            if (GameSystem.Gameplay.Get<BubbleCannon>().isEmptyBullet) {
                ShowResult(false);
                LoseAnimation();
            }
            else {
                GameSystem.Gameplay.Get<BubbleCannon>().CheckingSpawnBubble();
                this.mover.UpdatePosition(false);
            }
        }
        else {
            WinAnimation();
        }
    }

    private void WinAnimation() {
        // The delegate is set before the cannon's win animation starts, so ShowWinPanel can run
        // through the cannon's callback.
        GameSystem.Gameplay.Get<BubbleCannon>().actionDelegate = this.ShowWinPanel;
        GameSystem.Gameplay.Get<BubbleCannon>().WinAnimation();
        GameSystem.Gameplay.Get<WitchControl>().Animation_Win();
    }

    private void LoseAnimation() {
        GameSystem.Gameplay.Get<WitchControl>().Animation_Lose();
    }

    /// <summary>
    /// Hides the banner and ends the session. A win then checks whether to open the rate popup, and
    /// a loss shows the lose popup.
    /// </summary>
    private void ShowResult(bool isWin) {
        SUGame.Get<SUAdmob>().HideBanner();
        GameSystem.Gameplay.gameSession.EndSession(isWin);

        if (isWin) {
            UISystem.GetPopup<PopupRate>().CheckOpen();
        }
        else {
            UISystem.ShowPopup<PopupLose>();
        }
    }

    private void ShowWinPanel() {
        ShowResult(true);
    }
    #endregion

}
