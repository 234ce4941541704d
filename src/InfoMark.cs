/*
 * Holds the marks placed on an image and supports editing, hit testing and saving them as text. A
 * vertex stub is one vertex, picked by a mark index and a vertex index kept in two fields.
 * InsertVertexStub or ChangeToVertexStub sets the stub, EditVertexStub moves it, and
 * FinalizeVertexStub releases it, so edits only take effect between a set and a finalize. The
 * three Search methods scan every vertex or side against a tolerance derived from the ratio
 * argument. Saving joins each mark's own carriage-return-separated text with newlines, and loading
 * splits on newlines again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Eisei
{
    /// <summary>
    /// Inheriting List&lt;Mark&gt; makes the collection itself the mark list, so Count and the
    /// indexer used below are the list's own. Removing or reordering marks through List methods
    /// does not adjust the stored stub indices.
    /// </summary>
    public class InfoMark : List<Mark>
    {
// Constructors
        public InfoMark() { }
        /// <summary>
        /// Builds a rescaled copy: each mark goes through the Mark converting constructor, which
        /// subtracts the origin and divides by the spacing factors. Stub state is not copied, so
        /// the new list starts without a stub.
        /// </summary>
        public InfoMark(InfoMark init, int originX, int originY, double spacingFactorX = 1, double spacingFactorY = 1)
        {
            for (int m = 0; m < init.Count; m++)
                Add(new Mark(init[m], originX, originY, spacingFactorX, spacingFactorY));
        }

// Properties
        public bool SaveDataIsNeeded { get { return (Count > 0); } }
        /// <summary>
        /// A negative mark index means no stub. The field starts at -1, and FinalizeVertexStub
        /// resets it to -1.
        /// </summary>
        public bool HasVertexStub  { get { return (vertexStubMIndex >= 0); } }

// Vertex Stub methods
        public bool InsertVertexStub(int mIndex, int vIndex)
        {
            // Inserts a vertex at (0, 0) and makes it the stub, so the caller places it afterwards
            // with EditVertexStub. Mark.InsertVertex accepts vIndex equal to the mark's Size,
            // which appends the stub at the end.
            if (mIndex >= Count)
                return false;
            if (!this[mIndex].InsertVertex(vIndex, 0, 0))
                return false;
            // The stub is recorded only after a successful insert, so a failed call leaves any
            // previous stub as it was.
            vertexStubMIndex = mIndex;
            vertexStubVIndex = vIndex;
            return true;
        }
        /// <summary>
        /// Makes an existing vertex the stub without adding one. Unlike insertion, vIndex must be
        /// below Size, because it names a vertex that already exists.
        /// </summary>
        public bool ChangeToVertexStub(int mIndex, int vIndex)
        {
            if (mIndex >= Count)
                return false;
            if (vIndex >= this[mIndex].Size)
                return false;
            vertexStubMIndex = mIndex;
            vertexStubVIndex = vIndex;
            return true;
        }
        public bool EditVertexStub(int x, int y)
        {
            if (vertexStubMIndex < 0)
                return false;
            // Returns false when no stub is active, or when Mark.EditVertex finds the stored
            // vertex index out of range for that mark.
            return this[vertexStubMIndex].EditVertex(vertexStubVIndex, x, y);
        }
        public bool FinalizeVertexStub()
        {
            if (vertexStubMIndex < 0)
                return false;
            // Only the mark index is cleared. vertexStubVIndex keeps its last value, but it is
            // read only while the mark index is non-negative.
            vertexStubMIndex = -1;
            return true;
        }

// Search Methods
        public bool SearchVertexVicinity(int x, int y, float ratio,
            out MarkType markType, out int markIndex, out int vertexIndex)
        {
            // Finds the vertex nearest (x, y) among those inside a square box of half-width range
            // around the point. Marks of every type are searched, including None. Ties keep the
            // first vertex found, because the comparison is strict.
            Mark m;
            float distance, minDistance = float.MaxValue;
            int mi, vi;
            // The tolerance shrinks as ratio grows. Ratio 1 gives (int)(0.5 + 2) = 2, ratio 4
            // gives (int)(0.5 + 0.5) = 1, and ratio 0.5 gives 4.
            int range = (int)(0.5f + 2f / ratio);
            markIndex = -1;
            vertexIndex = -1;
            for (mi = 0; mi < Count; mi++)
            {
                m = this[mi];
                for (vi = 0; vi < m.Size; vi++)
                {
                    int difX = x - m.X[vi];
                    int difY = y - m.Y[vi];
                    // The box test uses integers only, and just the vertices inside it compete on
                    // squared distance. A vertex at offset (range, range) is therefore accepted
                    // even though its true distance exceeds range.
                    if (difX <= range && difX >= -range
                        && difY <= range && difY >= -range)
                    {
                        distance = difX * difX + difY * difY;
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            markIndex = mi;
                            vertexIndex = vi;
                        }
                    }
                }
            }
            // markIndex stays -1 only when no vertex fell inside the box, which includes the case
            // of an empty list.
            if (markIndex == -1)
            {
                markType = MarkType.None;
                return false;
            }
            markType = this[markIndex].Type;
            return true;
        }
        public bool SearchSideVicinity(int x, int y, float ratio,
            out MarkType markType, out int markIndex, out int vertexIndex)
        {
            // find the side closest to the (x, y)-point,
            // records the index of it's mark and starting vertex within the InfoMark and return true,
            // and if nothing is found, returns false

            Mark m;
            float distance, minDistance = float.MaxValue;
            int mi, vi;
            // The side tolerance is one unit wider than the vertex one: ratio 1 gives (int)(1 + 2)
            // = 3. It is squared into range2 so that distances can be compared without a square
            // root.
            int range = (int)(1f + 2f / ratio);
            int range2 = range * range;
            markIndex = -1;
            vertexIndex = -1;

            for (mi = 0; mi < Count; mi++)
            {
                m = this[mi];
                // Marks of type None are skipped here, unlike in the vertex search.
                if (m.Type == MarkType.None)
                    continue;
                for (vi = 0; vi < m.Size; vi++)
                {
                    // A Pass is an open line, so its last vertex starts no side. Other types wrap
                    // the last vertex back to vertex 0, closing the shape. A one-vertex Point
                    // yields a side from the vertex to itself, which the zero-length check then
                    // drops.
                    if (vi == m.Size - 1 && m.Type == MarkType.Pass)
                        break; // vi + 1 must stay within the m.Size
                    int x1, y1, x2, y2;
                    x1 = m.X[vi];
                    y1 = m.Y[vi];
                    if (vi < m.Size - 1)
                    {
                        x2 = m.X[vi + 1];
                        y2 = m.Y[vi + 1];
                    }
                    else
                    {
                        x2 = m.X[0];
                        y2 = m.Y[0];
                    }
                    // fail fast
                    if (x1 < x2)
                    {
                        // The side's bounding box is widened by range before testing. For a side
                        // from x 10 to 20 with range 3, any x below 7 or above 23 skips the side.
                        // The else branch handles sides that run right to left.
                        if (x < x1 - range)
                            continue;
                        if (x > x2 + range)
                            continue;
                    }
                    else
                    {
                        if (x < x2 - range)
                            continue;
                        if (x > x1 + range)
                            continue;
                    }
                    if (y1 < y2)
                    {
                        if (y < y1 - range)
                            continue;
                        if (y > y2 + range)
                            continue;
                    }
                    else
                    {
                        if (y < y2 - range)
                            continue;
                        if (y > y1 + range)
                            continue;
                    }
                    // find the closest point on the line
                    float A, B, AB2, DButAB;
                    float Dx, Dy;
                    A = x2 - x1;
                    B = y2 - y1;
                    AB2 = A * A + B * B;
                    if (AB2 == 0)
                        continue; // zero-length side
                    // R projects (x, y) onto the side: R = ((x - x1)A + (y - y1)B) / (A² + B²),
                    // which is 0 at the first vertex and 1 at the second. For the side
                    // (0,0)-(10,0) and the point (4,2), DButAB = 10 * (0 - 4) = -40 and R = 40 /
                    // 100 = 0.4. The closest point is then (4,0), at squared distance 4.
                    DButAB = A * (x1 - x) + B * (y1 - y);
                    float R = -DButAB / AB2;
                    // A point just past either end of a side is not matched to that side, even
                    // when it lies close to the end vertex.
                    if (R < 0 || R > 1)
                        continue; // the closest point is outside the segment
                    Dx = x1 + A * R;
                    Dy = y1 + B * R;
                    // measure the distance
                    distance = (x - Dx) * (x - Dx) + (y - Dy) * (y - Dy);
                    // A side counts only if it is within range and strictly closer than the best
                    // found so far. On equal distance the earlier side wins.
                    if (distance > range2)
                        continue; // too far
                    if (distance >= minDistance)
                        continue; // not closest
                    minDistance = distance;
                    markIndex = mi;
                    vertexIndex = vi;
                } // iteration through mark vertexes
            }
            if (markIndex == -1)
            {
                markType = MarkType.None;
                return false;
            }
            markType = this[markIndex].Type;
            return true;
        }
        /// <summary>
        /// Returns true as soon as (x, y) lies near any vertex or side of any mark, without saying
        /// which one. The vertex box here uses the wider side tolerance, 1 + 2/ratio. Marks of type
        /// None are not skipped.
        /// </summary>
        public bool SearchMarkVicinity(int x, int y, float ratio)
        {
            Mark m;
            int mi, vi, range = (int)(1f + 2f / ratio);
            int range2 = range * range;

            for (mi = 0; mi < Count; mi++)
            {
                m = this[mi];
                for (vi = 0; vi < m.Size; vi++)
                {
                    int difX, difY;
                    float distance;

                    difX = x - m.X[vi];
                    difY = y - m.Y[vi];
                    if (difX <= range && difX >= -range
                        && difY <= range && difY >= -range)
                        return true; // close to the vertex

                    // The vertex test runs before this break, so the last vertex of a Pass is
                    // still tested even though it starts no side.
                    if (vi == m.Size - 1 && m.Type == MarkType.Pass)
                        break; // vi + 1 must stay within the m.Size

                    int x1, y1, x2, y2;
                    x1 = m.X[vi];
                    y1 = m.Y[vi];
                    if (vi < m.Size - 1)
                    {
                        x2 = m.X[vi + 1];
                        y2 = m.Y[vi + 1];
                    }
                    else
                    {
                        x2 = m.X[0];
                        y2 = m.Y[0];
                    }
                    // fail fast
                    if (x1 < x2)
                    {
                        if (x < x1 - range)
                            continue;
                        if (x > x2 + range)
                            continue;
                    }
                    else
                    {
                        if (x < x2 - range)
                            continue;
                        if (x > x1 + range)
                            continue;
                    }
                    if (y1 < y2)
                    {
                        if (y < y1 - range)
                            continue;
                        if (y > y2 + range)
                            continue;
                    }
                    else
                    {
                        if (y < y2 - range)
                            continue;
                        if (y > y1 + range)
                            continue;
                    }
                    // find the closest point on the line
                    float A, B, AB2, DButAB;
                    float Dx, Dy;
                    A = x2 - x1;
                    B = y2 - y1;
                    AB2 = A * A + B * B;
                    if (AB2 == 0)
                        continue; // zero-length side
                    DButAB = A * (x1 - x) + B * (y1 - y);
                    float R = -DButAB / AB2;
                    if (R < 0 || R > 1)
                        continue; // the closest point is outside the segment
                    Dx = x1 + A * R;
                    Dy = y1 + B * R;
                    // measure the distance
                    distance = (x - Dx) * (x - Dx) + (y - Dy) * (y - Dy);
                    // The method returns on the first hit, so the order of the marks affects only
                    // speed, not the answer.
                    if (distance <= range2)
                        return true; // close to the mark line

                } // iteration through mark vertexes
            }
            return false;
        }

// Load/Save methods
        public void LoadClassDataFromString(string data)
        {
            // Parse the string data to build mark's inner state.

            if (data == null || data == "")
                return;
            // Marks are appended to whatever the list already holds; nothing is cleared first. A
            // piece that fails to parse throws from the Mark constructor, and the marks added
            // before it stay in the list.
            string[] delimiter = { "\n" }; // new line
            string[] list;
            Mark mark;
            list = data.Split(delimiter, StringSplitOptions.None);
            foreach (string mString in list)
            {
                mark = new Mark(mString);
                Add(mark);
            }
        }
        public string SaveClassDataToString()
        {
            // Pack the state of the class data into the returned string.
            // The data should be able to reproduce class states when they are loaded back into memory
            // later, possibly in the next application session.
            // It's output format should be easy to parse by LoadClassDataFromString method.

            string data = "";
            if (Count < 1)
                return data;

            // Newlines go only between marks, so the output has no trailing separator. Splitting
            // it on newline gives one piece per mark, as long as no memo contains a newline.
            for (int m = 0; m < Count; m++)
            {
                if (m > 0)
                    data += "\n";
                data += this[m].SaveToString();
            }
            return data;
        }

        // Fields
        int vertexStubMIndex = -1;
        /// <summary>
        /// This value is read only while vertexStubMIndex is non-negative. Both InsertVertexStub
        /// and ChangeToVertexStub set it together with the mark index, so its default 0 is never
        /// used.
        /// </summary>
        int vertexStubVIndex;
    }
}
