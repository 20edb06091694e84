// Stand-in for Beebyte's obfuscator attributes (Beebyte.Obfuscator): SkipRename marks a member to keep its name.
using System;

namespace Beebyte.Obfuscator
{
    public class SkipRenameAttribute : Attribute
    {
    }
}
