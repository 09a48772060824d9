/*
 * Keeps Store items in a plain list and completes every call at once with an already finished
 * task. Update and delete find an item by its Id, and the string-id methods compare the argument
 * with Id.ToString().
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draderex.ViewModels;

namespace Draderex.Services
{
    /// <summary>
    /// Keeps stores in memory for the life of the process; nothing is saved or fetched. It starts
    /// empty.
    /// </summary>
    public class MockDataStore : IDataStore<Store>
    {
        readonly List<Store> items = new List<Store>();

        public async Task<bool> AddItemAsync(Store item)
        {
            items.Add(item);
            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(Store item)
        {
            // An update removes the old entry and appends the new one, so the updated item moves
            // to the end of the list. An unknown Id returns false and adds nothing.
            var oldItem = items.Where(arg => arg.Id == item.Id).FirstOrDefault();
            if (oldItem == null)
                return await Task.FromResult(false);
            items.Remove(oldItem);
            items.Add(item);
            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            var oldItem = items.Where(arg => arg.Id.ToString() == id).FirstOrDefault();
            // Returns false when no item has that id.
            return await Task.FromResult(oldItem != null && items.Remove(oldItem));
        }

        public async Task<Store> GetItemAsync(string id)
        {
            return await Task.FromResult(items.FirstOrDefault(s => s.Id.ToString() == id));
        }

        public async Task<IEnumerable<Store>> GetItemsAsync(bool forceRefresh = false)
        {
            // Returns a copy, so later adds or removes don't change a list already handed out;
            // forceRefresh is ignored.
            return await Task.FromResult(items.ToList());
        }
    }
}
