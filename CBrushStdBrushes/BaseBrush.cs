/*
 * A template for line-by-line brushes: Exec stores the environment, calls PreProcess, offers each
 * code line to ProcessLine, and finally calls PostProcess on the collected result.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush
{
    public class BaseBrush : IBrush
    {
        protected Environment env;
        protected List<Line> lines;

        public virtual string GetDescription()
        {
            return null;
        }

        public List<Line> Exec(List<Line> lines, Environment env)
        {
            this.env = env;
            lines = this.PreProcess(lines);
            this.lines = new List<Line>();
            foreach (Line line in lines)
            {
                // Comment-only and preprocessor lines bypass ProcessLine. When ProcessLine returns
                // true it must already have appended its own output to this.lines; otherwise the
                // original line is copied.
                if (line.Body == null || line.IsPreprocess
                    || !this.ProcessLine(line))
                {
                    this.lines.Add(line);
                }
            }
            this.lines = this.PostProcess(this.lines);
            return this.lines;
        }

        protected virtual List<Line> PreProcess(List<Line> lines)
        {
            return lines;
        }

        protected virtual bool ProcessLine(Line line)
        {
            return false;
        }

        protected virtual List<Line> PostProcess(List<Line> lines)
        {
            return lines;
        }
    }
}
