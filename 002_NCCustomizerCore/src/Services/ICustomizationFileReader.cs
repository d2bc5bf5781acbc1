/*
 * Contract for loading a CustomizationFile model from the named file.
 */
using NCCustomizer.Core.Models;

namespace NCCustomizer.Core.Services
{
    public interface ICustomizationFileReader
    {
        CustomizationFile ReadFile(string fileName);
    }
}
