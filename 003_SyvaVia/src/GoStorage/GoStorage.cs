// Namespace GoStorage: configuration and providers of the document storage (ControleArmazenamento).
namespace GoStorage
{
}
