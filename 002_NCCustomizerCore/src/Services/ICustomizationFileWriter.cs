/*
 * Contract for saving a CustomizationFile model to the named file.
 */
using NCCustomizer.Core.Models;

namespace NCCustomizer.Core.Services
{
    public interface ICustomizationFileWriter
    {
        void WriteFile(string fileName, CustomizationFile file);
    }
}
