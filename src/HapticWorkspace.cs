/*
 * Tracks a haptic tool against a rectangular workspace box and turns that into view motion and
 * drawing. All state lives in one RaldedexHaptics struct, read at raw offsets through float,
 * double, int or byte pointers, so a slot number depends on the pointer type: double slot 173
 * starts at byte 1384, while float slot 173 starts at byte 692. HapticsUpdateToolPosition copies
 * the device position into float slots 77 to 79 and sets byte 242 when the tool is strictly inside
 * the bounds held in double slots 173 to 178. HapticsApplyWorkspaceWalls reads that position,
 * pushes the view offsets in float slots 144 to 146 back by the depth past each wall, and sets one
 * flag per wall in bytes 712 to 717. HapticsDrawWorkspaceBox then colours the box by those flags,
 * and the mouse and view-z helpers move the same view offsets, so every caller shares one set of
 * slots.
 */
using System.Runtime.InteropServices;


internal unsafe partial class Module1
{
    // HapticsDrawWorkspaceBox draws the bounding box, colouring its corners and edges by which wall is being pushed
    internal static unsafe void HapticsDrawWorkspaceBox(RaldedexHaptics* a, [MarshalAs(UnmanagedType.U1)] bool state)
    {
        // When state is false nothing is drawn, and the two glDisable calls at the end are also
        // skipped.
        if (state)
        {
            // The box bounds are doubles in slots 173 to 178. Slots 173, 174 and 175 hold the
            // lower corner and slots 176, 177 and 178 hold the upper corner, in the order the
            // glTranslatef calls use them.
            // Each size is a difference of two bound slots, cast to float. For example, slot 175 =
            // -2 and slot 178 = 3 give zExtent = 5. That value is later used as the z scale for the
            // edges drawn with no rotation.
            float zExtent = (float)*((double*)a + 178) - (float)*((double*)a + 175);
            float yExtent = (float)*((double*)a + 177) - (float)*((double*)a + 174);
            float xExtent = (float)*((double*)a + 176) - (float)*((double*)a + 173);
            // This sets the base colour by whether byte 242 is set. Byte 242 is only ever set to 1
            // by HapticsUpdateToolPosition, when the tool was found inside the box. The base colour only holds while no
            // wall flag is set. After that, each block that finds no flag keeps whatever colour
            // was set last.
            if (*((byte*)a + 242) == 0)
            {
                glColor3f(1, 1, 0);
            }
            else
            {
                glColor3f(0.5f, 0.5f, 0.5f);
            }
            // Each of the eight corner blocks pushes the matrix, picks a colour, translates to one
            // corner and calls the display list whose id is the int at byte 780, then pops. Each
            // translate is made from the incoming matrix rather than added to the one before. The
            // flags are tested in the order 714, 715, 712, 713, 716, 717, and the first set flag
            // decides. For corners, the four on the flagged wall turn green and the other four
            // red. For example, with 714 set the corners at x = slot 173 are green and those at x
            // = slot 176 are red.
            glPushMatrix();
            // If several flags are set at once, only the earliest in this chain counts. With 714
            // and 713 both set, the colour follows 714 alone.
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(0, 1, 0);            // something on the left side of x is pushing
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(0, 1, 0);
            }
            // This is the corner with every coordinate at its lower bound. The list id is read
            // from byte 780 on each draw and cast to uint, so a later change to that int takes
            // effect on the next frame.
            glTranslatef((float)(*((double*)a + 173)), (float)(*((double*)a + 174)), (float)(*((double*)a + 175)));
            glCallList((uint)(*(int*)((byte*)a + 780)));
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(0, 1, 0);
            }
            // This corner has x at its upper bound and y and z at their lower bounds, so with 714
            // set it takes the opposite colour to the first corner.
            glTranslatef((float)(*((double*)a + 176)), (float)(*((double*)a + 174)), (float)(*((double*)a + 175)));
            glCallList((uint)(*(int*)((byte*)a + 780)));
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(1, 0, 0);
            }
            glTranslatef((float)(*((double*)a + 173)), (float)(*((double*)a + 177)), (float)(*((double*)a + 175)));
            glCallList((uint)(*(int*)((byte*)a + 780)));
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(1, 0, 0);
            }
            glTranslatef((float)(*((double*)a + 176)), (float)(*((double*)a + 177)), (float)(*((double*)a + 175)));
            glCallList((uint)(*(int*)((byte*)a + 780)));
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(0, 1, 0);
            }
            // From here the corners use the upper z bound in slot 178, so a set 712 flag colours
            // these four red and 713 colours them green.
            glTranslatef((float)(*((double*)a + 173)), (float)(*((double*)a + 174)), (float)(*((double*)a + 178)));
            glCallList((uint)(*(int*)((byte*)a + 780)));
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(0, 1, 0);
            }
            glTranslatef((float)(*((double*)a + 176)), (float)(*((double*)a + 174)), (float)(*((double*)a + 178)));
            glCallList((uint)(*(int*)((byte*)a + 780)));
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(1, 0, 0);
            }
            glTranslatef((float)(*((double*)a + 173)), (float)(*((double*)a + 177)), (float)(*((double*)a + 178)));
            glCallList((uint)(*(int*)((byte*)a + 780)));
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(1, 0, 0);
            }
            glTranslatef((float)(*((double*)a + 176)), (float)(*((double*)a + 177)), (float)(*((double*)a + 178)));
            glCallList((uint)(*(int*)((byte*)a + 780)));
            glPopMatrix();
            // The twelve edge blocks begin here. Each one translates to one end of an edge, then
            // draws the display list whose id is the int at byte 776, stretched in z by one
            // extent. There are four edges along z, four along y and four along x, which covers
            // every edge of the box. The colour chain follows the same flag order as the corners,
            // but each edge has its own colour table.
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(0, 1, 0);
            }
            // This edge starts at the lower corner and runs along z at the lower x and y bounds.
            glTranslatef((float)(*((double*)a + 173)), (float)(*((double*)a + 174)), (float)(*((double*)a + 175)));
            glPushMatrix();
            // Only z is scaled, so the edge keeps its unit width and its length becomes zExtent.
            // It runs from slot 175 to slot 175 plus zExtent, which is slot 178.
            glScalef(1, 1, zExtent);
            glCallList((uint)(*(int*)((byte*)a + 776)));
            glPopMatrix();
            // The two pops match the two pushes above. The inner pop drops the scale and the outer
            // pop drops the translate, so the next block starts again from the caller's matrix.
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(1, 0, 0);
            }
            glTranslatef((float)(*((double*)a + 173)), (float)(*((double*)a + 174)), (float)(*((double*)a + 175)));
            glPushMatrix();
            // A -90 degree turn about x lays the unit z edge along the y axis before it is
            // stretched by yExtent.
            glRotatef(-90, 1, 0, 0);
            // glScalef is issued after glRotatef, so the stretch acts on the edge's own z before
            // the turn. For example, yExtent = 4 gives an edge from slot 174 to slot 174 plus 4
            // along y.
            glScalef(1, 1, yExtent);
            glCallList((uint)(*(int*)((byte*)a + 776)));
            glPopMatrix();
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(1, 0, 0);
            }
            // This is the same y edge moved to the upper z bound in slot 178.
            glTranslatef((float)(*((double*)a + 173)), (float)(*((double*)a + 174)), (float)(*((double*)a + 178)));
            glPushMatrix();
            glRotatef(-90, 1, 0, 0);
            glScalef(1, 1, yExtent);
            glCallList((uint)(*(int*)((byte*)a + 776)));
            glPopMatrix();
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(1, 0, 0);
            }
            // This z edge sits at the lower x bound and the upper y bound in slot 177.
            glTranslatef((float)(*((double*)a + 173)), (float)(*((double*)a + 177)), (float)(*((double*)a + 175)));
            glPushMatrix();
            glScalef(1, 1, zExtent);
            glCallList((uint)(*(int*)((byte*)a + 776)));
            glPopMatrix();
            glPopMatrix();
            // The four x edges start here, at 385, 419, 451 and 483. Each one starts at the lower
            // x bound so that scaling by xExtent reaches slot 176.
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(0, 1, 0);
            }
            glTranslatef((float)(*((double*)a + 173)), (float)(*((double*)a + 174)), (float)(*((double*)a + 175)));
            glPushMatrix();
            // A 90 degree turn about y lays the unit z edge along the x axis before it is
            // stretched by xExtent.
            glRotatef(90, 0, 1, 0);
            glScalef(1, 1, xExtent);
            glCallList((uint)(*(int*)((byte*)a + 776)));
            glPopMatrix();
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(0, 1, 0);
            }
            glTranslatef((float)(*((double*)a + 173)), (float)(*((double*)a + 174)), (float)(*((double*)a + 178)));
            glPushMatrix();
            glRotatef(90, 0, 1, 0);
            glScalef(1, 1, xExtent);
            glCallList((uint)(*(int*)((byte*)a + 776)));
            glPopMatrix();
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(1, 0, 0);
            }
            glTranslatef((float)(*((double*)a + 173)), (float)(*((double*)a + 177)), (float)(*((double*)a + 178)));
            glPushMatrix();
            glRotatef(90, 0, 1, 0);
            glScalef(1, 1, xExtent);
            glCallList((uint)(*(int*)((byte*)a + 776)));
            glPopMatrix();
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(1, 0, 0);
            }
            glTranslatef((float)(*((double*)a + 173)), (float)(*((double*)a + 177)), (float)(*((double*)a + 175)));
            glPushMatrix();
            glRotatef(90, 0, 1, 0);
            glScalef(1, 1, xExtent);
            glCallList((uint)(*(int*)((byte*)a + 776)));
            glPopMatrix();
            glPopMatrix();
            // The remaining four edges sit on the upper x bound in slot 176. They are two y edges
            // and two z edges.
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(0, 0, 0);
            }
            glTranslatef((float)(*((double*)a + 176)), (float)(*((double*)a + 174)), (float)(*((double*)a + 175)));
            glPushMatrix();
            glRotatef(-90, 1, 0, 0);
            glScalef(1, 1, yExtent);
            glCallList((uint)(*(int*)((byte*)a + 776)));
            glPopMatrix();
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(0, 1, 0);
            }
            glTranslatef((float)(*((double*)a + 176)), (float)(*((double*)a + 174)), (float)(*((double*)a + 175)));
            glPushMatrix();
            glScalef(1, 1, zExtent);
            glCallList((uint)(*(int*)((byte*)a + 776)));
            glPopMatrix();
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(0, 0, 0);
            }
            glTranslatef((float)(*((double*)a + 176)), (float)(*((double*)a + 177)), (float)(*((double*)a + 175)));
            glPushMatrix();
            glScalef(1, 1, zExtent);
            glCallList((uint)(*(int*)((byte*)a + 776)));
            glPopMatrix();
            glPopMatrix();
            glPushMatrix();
            if (*((byte*)a + 714) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 715) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 712) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 713) != 0)
            {
                glColor3f(0, 1, 0);
            }
            else if (*((byte*)a + 716) != 0)
            {
                glColor3f(1, 0, 0);
            }
            else if (*((byte*)a + 717) != 0)
            {
                glColor3f(0, 0, 0);
            }
            glTranslatef((float)(*((double*)a + 176)), (float)(*((double*)a + 174)), (float)(*((double*)a + 178)));
            glPushMatrix();
            glRotatef(-90, 1, 0, 0);
            glScalef(1, 1, yExtent);
            glCallList((uint)(*(int*)((byte*)a + 776)));
            glPopMatrix();
            glPopMatrix();
            // The two capabilities are switched off here and not switched back on in this method,
            // so they stay off for any drawing after it returns.
            glDisable(0xb50);
            glDisable(0x4000);

        }

    }
    /// <summary>
    /// Stores the same scaled start point as HapticsBeginViewDrag, newX / 50 in slot 135 and newY /
    /// 50 in slot 136. For example, 100 pixels gives 2.0.
    /// </summary>
    internal static unsafe void fnb(RaldedexHaptics* a, int newX, int newY)
    {
        *((float*)a + 135) = newX / 50f;
        *((float*)a + 136) = newY / 50f;
    }

    // This function moves the 3d view of scene via the mouse. Really nifty.
    internal static unsafe void HapticsDragView(RaldedexHaptics* a, int newX, int newY)
    {
        // This drags the view. The mouse pixel position is divided by 50 to get view units. The
        // step is the last stored position, slot 135 or 136, minus the new one. For example, with
        // a last x of 2.0 and newX = 150, scaledX is 3.0. Slot 144 then changes by -(2.0 - 3.0),
        // so it grows by 1.0.
        double scaledY, scaledX;
        // The division is done in double before the result is stored as a float, so odd pixel
        // counts keep their fraction. For example, newX = 125 gives 2.5, not 2.
        scaledX = ((float)newX) / 50d;
        *((float*)a + 144) = (float)(*((float*)a + 144) - (float)(*((float*)a + 135) - scaledX));
        // The y step has the opposite sign to x, because slot 145 gains (last y minus new y). With
        // a last y of 2.0 and newY = 150, slot 145 falls by 1.0 while the same move in x raises
        // slot 144. Slots 135 and 136 are overwritten only after both updates, because each update
        // still needs the previous position.
        scaledY = ((float)newY) / 50d;
        *((float*)a + 145) = (float)((float)(*((float*)a + 136) - scaledY) + *((float*)a + 145));
        *((float*)a + 135) = (float)scaledX;
        *((float*)a + 136) = (float)scaledY;
    }

    /// <summary>
    /// This sets the drag start point with the same /50 scale as HapticsDragView, so the first HapticsDragView call after
    /// it starts with no jump.
    /// </summary>
    internal static unsafe void HapticsBeginViewDrag(RaldedexHaptics* a, int newX, int newY)
    {
        *((float*)a + 135) = newX / 50f;
        *((float*)a + 136) = newY / 50f;
    }

    // HapticsSetMousePosition stores the current mouse position
    internal static unsafe void HapticsSetMousePosition(RaldedexHaptics* a, int newX, int newY)
    {
        *((float*)a + 132) = newX;
        *((float*)a + 133) = newY;
    }

    // HapticsEaseWorkspaceBox eases the box bounds towards their target values while the animation runs
    internal static unsafe void HapticsEaseWorkspaceBox(RaldedexHaptics* a, float updateVal)
    {
        // Both byte 28 and byte 242 must be set. If either is zero, the bounds stay where they are
        // and byte 28 is not cleared, so the animation waits rather than ends.
        if (*((byte*)a + 28) != 0 && *((byte*)a + 242) != 0)
        {
            // Float slot 196 is the step fraction t. Each bound in 173 to 178 moves fraction t of
            // its remaining distance towards the matching target in double slots 179 to 184, and
            // then t grows by updateVal. For example, bound 0, target 10, t = 0.2 and updateVal =
            // 0.1 give 2, then 2 + 8 × 0.3 = 4.4. Once t reaches 1, the next call only clears byte
            // 28, so the bounds are not set to the targets exactly. A zero or negative updateVal
            // never lets t reach 1 here.
            if (*((float*)a + 196) < 1f)
            {
                *((double*)a + 173) = (((*((double*)a + 179)) - *((double*)a + 173)) * *((float*)a + 196)) + *((double*)a + 173);
                *((double*)a + 174) = (((*((double*)a + 180)) - *((double*)a + 174)) * *((float*)a + 196)) + *((double*)a + 174);
                *((double*)a + 175) = (((*((double*)a + 181)) - *((double*)a + 175)) * *((float*)a + 196)) + *((double*)a + 175);
                *((double*)a + 176) = (((*((double*)a + 182)) - *((double*)a + 176)) * *((float*)a + 196)) + *((double*)a + 176);
                *((double*)a + 177) = (((*((double*)a + 183)) - *((double*)a + 177)) * *((float*)a + 196)) + *((double*)a + 177);
                *((double*)a + 178) = (((*((double*)a + 184)) - *((double*)a + 178)) * *((float*)a + 196)) + *((double*)a + 178);
                *((float*)a + 196) = updateVal + *((float*)a + 196);
            }
            else
            {
                *((byte*)a + 28) = 0;
            }
        }

    }

    // fnj returns a pointer into the haptics state
    internal static unsafe float* fnj(RaldedexHaptics* a)
    {
        // The pointer points into the struct itself, so it is only valid while that RaldedexHaptics
        // object lives.
        return (float*)a + 147;
    }

    /// <summary>
    /// This changes slot 146 by a fixed 20.1 and clears slot 163, the flag that HapticsApplyWorkspaceWalls sets when the z
    /// value is reset.
    /// </summary>
    internal static unsafe void HapticsIncreaseViewZ(RaldedexHaptics* a)
    {
        *((float*)a + 146) = *((float*)a + 146) + 20.1F;
        *((float*)a + 163) = 0;
    }

    /// <summary>
    /// Moves float slot 146 down by the same fixed 20.1 that HapticsIncreaseViewZ adds. It also
    /// clears slot 163, which HapticsApplyWorkspaceWalls sets to 1 on its upper-z reset branch.
    /// Slot 146 is also the value the z walls push.
    /// </summary>
    internal static unsafe void HapticsDecreaseViewZ(RaldedexHaptics* a)
    {
        *((float*)a + 146) = *((float*)a + 146) - 20.1F;
        *((float*)a + 163) = 0;
    }

    // HapticsApplyWorkspaceWalls pushes the tool back inside the box and flags which wall is being pushed
    internal static unsafe void HapticsApplyWorkspaceWalls(RaldedexHaptics* a)
    {
        // Walls are only enforced while byte 238 is set. When it is clear, every wall flag is
        // cleared below, so HapticsDrawWorkspaceBox draws no pushed wall.
        if (*((byte*)a + 238) != 0)
        {
            *((float*)a + 177) = 0.1F;
            // Each axis follows the same pattern. Below the lower bound, the view offset grows by
            // depth × slot 66 and the lower flag is set. Above the upper bound, the offset shrinks
            // by depth × slot 66 and the upper flag is set. A position exactly equal to a bound
            // leaves that bound's flag as it was on the previous call.
            float Zminus, Yminus, Zplus, Yplus;
            float Xminus = (float)(*((double*)a + 173));
            // The push is the depth past the wall times float slot 66. For example, Xminus = -5, x
            // = -6 and slot 66 = 0.5 raise slot 144 by 0.5, and a deeper push gives a larger step.
            if (*((float*)a + 77) < Xminus)
            {
                *((float*)a + 144) = (float)((((double)Xminus - *((float*)a + 77)) * *((float*)a + 66)) + *((float*)a + 144));
                *((byte*)a + 714) = 1;
            }
            else if (*((float*)a + 77) > *((double*)a + 173))
            {
                *((byte*)a + 714) = 0;
            }
            // The last else-if is reached only when x is neither above nor below the upper bound,
            // so x equals it as a float. In that case slot 144 is loaded from slot 141 and slot
            // 164 is set to 1. For example, Xplus = 5, x = 7 and slot 66 = 0.5 lower slot 144 by
            // 1.0 in the first branch.
            if (*((float*)a + 77) > *((double*)a + 176))
            {
                *((float*)a + 144) = (float)(*((float*)a + 144) - (((double)*((float*)a + 77) - ((float)(*((double*)a + 176)))) * *((float*)a + 66)));
                *((byte*)a + 715) = 1;
            }
            else if (*((float*)a + 77) < ((float)(*((double*)a + 176))))
            {
                *((byte*)a + 715) = 0;
            }
            else if (*((float*)a + 77) >= Xminus)
            {
                *((float*)a + 144) = *((float*)a + 141);
                *((float*)a + 164) = 1F;
            }
            // The y lower wall uses two separate ifs rather than if and else-if. For y below
            // Yminus, flag 717 is set and the second test then leaves it set.
            Yminus = (float)(*((double*)a + 174));
            if (*((float*)a + 78) < Yminus)
            {
                *((float*)a + 145) = (float)((((double)Yminus - *((float*)a + 78)) * *((float*)a + 66)) + *((float*)a + 145));
                *((byte*)a + 717) = 1;
            }
            if (*((float*)a + 78) > Yminus)
            {
                *((byte*)a + 717) = 0;
            }
            // The y upper wall mirrors the x upper wall. When y equals Yplus exactly, slot 145 is
            // loaded from slot 142 and slot 165 is set to 1.
            Yplus = (float)(*((double*)a + 177));
            if (*((float*)a + 78) > Yplus)
            {
                *((float*)a + 145) = (float)(*((float*)a + 145) - (((double)*((float*)a + 78) - Yplus) * *((float*)a + 66)));
                *((byte*)a + 716) = 1;
            }
            else if (*((float*)a + 78) < Yplus)
            {
                *((byte*)a + 716) = 0;
            }
            else if (*((float*)a + 78) >= Yminus)
            {
                *((float*)a + 145) = *((float*)a + 142);
                *((float*)a + 165) = 1F;
            }
            Zminus = (float)(*((double*)a + 175));
            // The lower and upper tests run one after the other on the same slot. If the bounds
            // were inverted so that z lay below Zminus and above Zplus, slot 146 would be pushed
            // both ways and both flags 712 and 713 would be set.
            if (*((float*)a + 79) < Zminus)
            {
                *((float*)a + 146) = (float)((((double)Zminus - *((float*)a + 79)) * *((float*)a + 66)) + *((float*)a + 146));
                *((byte*)a + 712) = 1;
            }
            else if (*((float*)a + 79) > Zminus)
            {
                *((byte*)a + 712) = 0;
            }
            // When z equals Zplus exactly, slot 146 is loaded from slot 143 and slot 163 is set to
            // 1. That slot is the one the view-z helpers clear.
            Zplus = (float)(*((double*)a + 178));
            if (*((float*)a + 79) > Zplus)
            {
                *((float*)a + 146) = (float)(*((float*)a + 146) - (((double)*((float*)a + 79) - Zplus) * *((float*)a + 66)));
                *((byte*)a + 713) = 1;
            }
            else if (*((float*)a + 79) < Zplus)
            {
                *((byte*)a + 713) = 0;
            }
            else if (*((float*)a + 79) >= Zminus)
            {
                *((float*)a + 146) = *((float*)a + 143);
                *((float*)a + 163) = 1F;
            }
        }
        else
        {
            // clears all wall flags
            *((float*)a + 177) = 0.0001F;
            *((byte*)a + 712) = 0;
            *((byte*)a + 713) = 0;
            *((byte*)a + 714) = 0;
            *((byte*)a + 715) = 0;
            *((byte*)a + 716) = 0;
            *((byte*)a + 717) = 0;
        }
    }

    /// <summary>
    /// This hands theList to AssignAtomVector together with the struct address at byte offset 272.
    /// </summary>
    internal static unsafe void HapticsSetAtomList(RaldedexHaptics* a, std.AtomVector* theList)
    {
        AssignAtomVector((std.CopyHelper*)((byte*)a + 272), (std.CopyHelper*)theList);
    }

    // HapticsShutdownDevice shuts down the servo loop and the device
    internal static unsafe void HapticsShutdownDevice(RaldedexHaptics* a)
    {
        // The value -1 marks a handle that has been released. The handle is reset after it is
        // freed, so a second call to HapticsShutdownDevice skips the destroy and the uninit.
        if (*((int*)a + 345) != -1)
        {
            // The servo op is destroyed before hdlStop, and the device is uninitialised after it,
            // so the three calls always run in this order when both handles are live.
            hdlDestroyServoOp(*((int*)a + 345));
            *((int*)a + 345) = -1;
        }
        // hdlStop is called on every call, even when both handles are already -1 from an earlier
        // shutdown.
        hdlStop();
        if (*((int*)a + 344) != -1)
        {
            // Byte 1152 is cleared after this step whether or not either handle was still live.
            hdlUninitDevice(*((int*)a + 344));
            *((int*)a + 344) = -1;
        }
        *((byte*)a + 1152) = 0;
    }

    // HapticsStartServo starts the haptics servo loop
    internal static unsafe void HapticsStartServo(RaldedexHaptics* a)
    {
        // Only hdlStart is called here. No slot of the struct is read or written, so handles and
        // flags stay as they were.
        hdlStart();
    }

    /// <summary>
    /// Both values are stored as given, with no range check. Slot 166 is reset to zero on every
    /// call.
    /// </summary>
    internal static unsafe void HapticsSetScaleAndDarklight(RaldedexHaptics* a, float scale, float darklight)
    {
        *((float*)a + 180) = scale;
        *((float*)a + 183) = darklight;
        *((float*)a + 166) = 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fnt(RaldedexHaptics* a)
    {
        return false;
    }

    internal static unsafe void fnu(RaldedexHaptics* a)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fnw(RaldedexHaptics* a)
    {
        return false;
    }

    // HapticsUpdateToolPosition copies the device position into the tool state and reports whether it lies inside the box
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HapticsUpdateToolPosition(RaldedexHaptics* a)
    {
        // The device position doubles in slots 168 to 170 are copied, as floats, into three float
        // triples. HapticsApplyWorkspaceWalls reads its position from slots 77, 78 and 79.
        float xValue = (float)(*((double*)a + 168));
        *((float*)a + 77) = xValue;
        *((float*)a + 74) = xValue;
        *((float*)a + 80) = xValue;
        // Each coordinate is narrowed from double to float once, and the same float goes into all
        // three triples, so they always agree after this call.
        float yValue = (float)(*((double*)a + 169));
        *((float*)a + 78) = yValue;
        *((float*)a + 75) = yValue;
        *((float*)a + 81) = yValue;
        float zValue = (float)(*((double*)a + 170));
        *((float*)a + 79) = zValue;
        *((float*)a + 76) = zValue;
        *((float*)a + 82) = zValue;
        // All six comparisons are strict, so a point lying exactly on a bound counts as outside.
        // For example, bounds of -5 to 5 on x and x = 5 give false. The float coordinates are
        // widened back to double for the comparison.
        if ((xValue > *((double*)a + 173)) && (xValue < *((double*)a + 176)) && (yValue > *((double*)a + 174)) && (yValue < *((double*)a + 177)) && (zValue > *((double*)a + 175)) && (zValue < *((double*)a + 178)))
        {
            *((byte*)a + 242) = 1;
            // Byte 242 is set before returning. This is the flag that lets HapticsEaseWorkspaceBox
            // run and that picks the base colour in HapticsDrawWorkspaceBox.
            return true;
        }
        // A tool outside the box returns false but does not clear byte 242, so a value set on an
        // earlier call stays in place.
        return false;
    }
}
