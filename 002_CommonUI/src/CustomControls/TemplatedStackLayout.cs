/*
 * Builds one child view per item of a bindable ItemsSource, using the constructor's viewSelector,
 * and can place separator views between items. Changing ItemsSource detaches from the old
 * collection before the change, then rebuilds all children and subscribes to the new collection if
 * it raises change events. Add and Remove notifications are applied in place. Other actions, and
 * any change while separators are in use, rebuild everything.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;
using Common.Helpers;
using Common.UI.Views;
using Common.UI.Interfaces;

namespace Common.UI.CustomControls
{
    public class TemplatedStackLayout : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindingHelper.Create<TemplatedStackLayout, IEnumerable<object>>(nameof(ItemsSource), new object[] { });

        /// <summary>
        /// Maps each item to its view and is called once per created item.
        /// </summary>
        private System.Func<object, BaseView> ViewSelector { get; }
        private System.Func<View> SeparatorCreator { get; }

        public IEnumerable<object> ItemsSource
        {
            // The private getter means outside code can set the source but not read it back.
            private get
            {
                return (IEnumerable<object>)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// Separators are enabled just by passing a separatorCreator.
        /// </summary>
        public bool UseSeparators
        {
            get
            {
                return SeparatorCreator != null;
            }
        }
        
        public bool WithLastSeparator { get; set; }

        public TemplatedStackLayout(Func<object, BaseView> viewSelector, Func<View> separatorCreator = null)
        {
            ViewSelector = viewSelector;
            SeparatorCreator = separatorCreator;
        }

        protected override void OnPropertyChanging(string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            if (propertyName == nameof(ItemsSource))
            {
                // Runs before the change, while ItemsSource still returns the old collection.
                UnsubscribeSourceChanged();
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(ItemsSource))
            {
                UpdateItems();

                SubscribeSourceChanged();
            }
        }

        private void UpdateItems()
        {
            // Separators are not BaseView instances, so only item views have their bindings
            // removed before the clear.
            Children.OfType<BaseView>().ToList().ForEach(v =>
            {
                v.RemoveBindings();
            });

            Children.Clear();

            // A null source leaves the layout empty.
            var items = ItemsSource?.ToList();
            items?.ForEach(item =>
            {
                Children.Add(CreateItem(item));

                var isNotLastItem = !ReferenceEquals(item, items.Last());
                // With items A, B, C and WithLastSeparator false, the children are A, separator,
                // B, separator, C.
                var withSeparator = UseSeparators && (isNotLastItem || WithLastSeparator);
                if (withSeparator)
                {
                    Children.Add(SeparatorCreator.Invoke());
                }
            });
        }

        private BaseView CreateItem(object viewModel)
        {
            var view = ViewSelector(viewModel);

            // The binding context is set first so that the lifecycle calls below see the item.
            view.BindingContext = viewModel;
            if (viewModel is IAutomationView)
            {
                view.AutomationId = ((IAutomationView)viewModel).OptionName;
            }
            view.Initialize();
            view.SetBindings();
            view.BuildLayout();
            view.ApplyStyles();
            view.AddBindings();

            return view;
        }

        private void SubscribeSourceChanged()
        {
            if (ItemsSource is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)ItemsSource).CollectionChanged += SourceChangedHandler;
            }
        }

        private void UnsubscribeSourceChanged()
        {
            if (ItemsSource is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)ItemsSource).CollectionChanged -= SourceChangedHandler;
            }
        }

        private void SourceChangedHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Separators shift the child indices away from the source indices, so any change
            // rebuilds everything.
            switch (UseSeparators ? NotifyCollectionChangedAction.Reset : e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        var newItem = CreateItem(e.NewItems[i]);

                        // Without separators, child indices equal source indices. Two items added
                        // at index 3 go to children 3 and 4.
                        Children.Insert(e.NewStartingIndex + i, newItem);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        // Views are matched to removed items by reference to their binding
                        // context.
                        var views = Children
                            .Where(v => ReferenceEquals(v.BindingContext, item))
                            .ToList();
                        views.ForEach(v =>
                        {
                            (v as BaseView)?.RemoveBindings();
                            Children.Remove(v);
                        });
                    }
                    break;
                // Replace, Move, Reset and any change while separators are used rebuild the whole layout.
                default:
                    UpdateItems();
                    break;
            }
        }
    }
}
